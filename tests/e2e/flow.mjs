// Photo screen: uploads the picture, accepts the crop in the photo editor, waits for the photo, then Next.
export async function takePhoto(page, filePath) {
  const screen = page.locator('.picture-taking');
  await screen.waitFor();
  await screen.locator('input[type=file]').setInputFiles(filePath);
  await page.locator('.photo-editor .cropper-container').waitFor();
  await page.locator('.photo-editor button', { hasText: 'Accept' }).click();
  await screen.locator('img.visitor-photo[src^="data:"]').waitFor();
  await page.locator('.footer button', { hasText: 'Next' }).click();
  await screen.waitFor({ state: 'detached' });
}

// Visitor search: types the e-mail and presses Proceed, or presses Skip for null; waits until the search screen is gone.
export async function searchVisitor(page, email) {
  const input = page.locator('.screen input.input-search-control');
  await input.waitFor();
  if (email === null) {
    await page.locator('.screen button', { hasText: 'Skip' }).click();
  } else {
    await input.fill(email);
    await page.locator('.screen button', { hasText: 'Proceed' }).click();
  }
  await input.waitFor({ state: 'detached' });
}

// Greeting: Next.
export async function passGreeting(page) {
  const screen = page.locator('.greetings');
  await screen.waitFor();
  await page.locator('.footer button', { hasText: 'Next' }).click();
  await screen.waitFor({ state: 'detached' });
}

// Visitor type: taps the type's button (its English label); the screen moves on by itself.
export async function pickVisitorType(page, label) {
  const screen = page.locator('.visitor-type-selection-container');
  await screen.waitFor();
  await screen.getByRole('button', { name: label, exact: true }).click();
  await screen.waitFor({ state: 'detached' });
}

// Visitor details: types name, e-mail and (optionally) company, then Next.
export async function fillVisitorDetails(page, { name, email, company }) {
  await page.locator('#VisitorName').waitFor();
  await page.fill('#VisitorName', name);
  await page.fill('#EmailAddress', email);
  if (company) await page.fill('#CompanyName', company);
  await page.locator('.footer button', { hasText: 'Next' }).click();
  await page.locator('#VisitorName').waitFor({ state: 'detached' });
}

// Additional info: the given fields only (phone, emergencyEmail, purpose searched by its first letters,
// date 'yyyy-MM-dd', time { hour: '03', minute: '45', ampm: 'PM' }), then Next unless next === false.
export async function fillAdditionalInfo(page, { phone, emergencyEmail, purpose, date, time }, next = true) {
  const field = id => page.locator(`.data-field:has(label[for="${id}"])`);
  await page.locator('#PhoneNumber').waitFor();
  if (phone) await page.fill('#PhoneNumber', phone);
  if (emergencyEmail) await page.fill('#EmergencyContactEmail', emergencyEmail);
  if (purpose) {
    await page.click('#VisitPurpose');
    await page.keyboard.type(purpose.slice(0, 3));
    await field('VisitPurpose').locator('li', { hasText: purpose }).click();
  }
  if (date) {
    await field('DepartureDate').locator('.sf-datepicker-input').click();
    await field('DepartureDate').locator('.sf-datepicker-popup').fill(date);
  }
  if (time) {
    await field('DepartureTime').locator('.time-picker-form-control').click();
    const modal = page.locator('.time-picker-modal');
    for (const [part, value] of [['hour', time.hour], ['minute', time.minute], ['am-pm', time.ampm]]) {
      await modal.locator(`.${part}-picker .custom-select-component`).click();
      await modal.locator(`.${part}-picker li`).getByText(value, { exact: true }).click();
    }
    await modal.getByRole('button', { name: 'OK' }).click();
    await modal.waitFor({ state: 'detached' });
  }
  if (!next) return;
  await page.locator('.footer button', { hasText: 'Next' }).click();
  await page.locator('#PhoneNumber').waitFor({ state: 'detached' });
}

// Yes/no question: taps the answer's button ('Yes' or 'No').
export async function answerYesNo(page, answer) {
  const screen = page.locator('.yes-no-choice');
  await screen.waitFor();
  await screen.getByRole('button', { name: answer, exact: true }).click();
  await screen.waitFor({ state: 'detached' });
}

// Vaccination check: taps 'Yes' or 'No'; with a QR picture, taps 'Yes' and uploads it (see uploadVaccinationQr).
export async function answerVaccination(page, answer, qrFile) {
  const screen = page.locator('.vaccination-check');
  await screen.waitFor();
  await screen.getByRole('button', { name: qrFile ? 'Yes' : answer, exact: true }).click();
  if (qrFile) await uploadVaccinationQr(page, qrFile);
  else await screen.waitFor({ state: 'detached' });
}

// Vaccination QR upload: chooses the picture, then waits until the checked picture either moves the flow on
// or shows the unreadable message.
export async function uploadVaccinationQr(page, file) {
  const input = page.locator('.vaccine-qrcode-upload input[type=file]');
  const chosen = await input.elementHandle();
  await input.setInputFiles(file);
  await page.waitForFunction(el => !el.isConnected, chosen);
  await page.waitForFunction(() => document.querySelector('.vaccine-qr-error') || !document.querySelector('.vaccine-qrcode-upload'));
}

// Host selection: types the search text (if any), then taps the host with that name.
export async function pickHost(page, name, search) {
  const screen = page.locator('.host-selection');
  await screen.waitFor();
  if (search) await screen.locator('input.input-search-control').fill(search);
  await screen.locator('.host', { hasText: name }).click();
  await screen.waitFor({ state: 'detached' });
}

// Summary: Finish.
export async function finishSummary(page) {
  const screen = page.locator('.summary');
  await screen.waitFor();
  await page.locator('.footer button', { hasText: 'Finish' }).click();
  await screen.waitFor({ state: 'detached' });
}

// Legal documents of the regular flow, each the simplest valid way: the agreement answered right and
// signed with a drawn stroke, the PDF and the video (once it has ended) accepted, the optional upload
// passed with Next. Returns when the last document is gone.
export async function acceptAllDocuments(page) {
  const footer = page.locator('.footer');
  const doc = page.locator('.legal-document');
  await doc.waitFor();
  while (await doc.count()) {
    const current = await doc.elementHandle();
    if (await doc.locator('.legal-documents-question').count()) {
      await answerAgreement(page, 'In the parking lot');
      await footer.getByRole('button', { name: 'Accept and sign' }).click();
      await drawSignature(page);
      await page.locator('.signature-modal').getByRole('button', { name: 'Accept and sign' }).click();
    } else if (await doc.locator('.file-upload-document').count()) {
      await footer.getByRole('button', { name: 'Next' }).click();
    } else {
      if (await doc.locator('#viewer').count()) await doc.locator('#viewer canvas').first().waitFor();
      else await videoEnded(page);
      await footer.getByRole('button', { name: 'Accept', exact: true }).click();
    }
    await page.waitForFunction(element => !element.isConnected, current);
  }
}

// The visitor agreement: every answer right but the fire question's, which is the given one.
export async function answerAgreement(page, fireAnswer) {
  const doc = page.locator('.legal-document');
  await doc.getByRole('button', { name: 'No', exact: true }).click();
  await doc.getByLabel('I will keep my badge visible at all times.').check();
  await doc.getByRole('button', { name: fireAnswer }).click();
  await doc.getByLabel('Safety glasses').check();
  await doc.getByLabel('Safety shoes').check();
}

// Signature dialog: draws one stroke on the canvas.
export async function drawSignature(page) {
  const box = await page.locator('#signature-modal-canvas').boundingBox();
  await page.mouse.move(box.x + 20, box.y + 20);
  await page.mouse.down();
  await page.mouse.move(box.x + 150, box.y + 80, { steps: 5 });
  await page.mouse.up();
}

// Waits until the document's video has played to its end.
export const videoEnded = page =>
  page.waitForFunction(() => document.querySelector('#bitmovinmediaplayer video')?.ended, null, { timeout: 20000 });
