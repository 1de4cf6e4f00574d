import { test, before, after } from 'node:test';
import assert from 'node:assert/strict';
import { fileURLToPath } from 'node:url';
import { startBackend, launchBrowser, openPage } from './helpers.mjs';
import { passGreeting, searchVisitor, pickVisitorType, fillVisitorDetails, fillAdditionalInfo, answerYesNo,
  answerVaccination, pickHost, takePhoto } from './flow.mjs';

let backend, browser;
before(async () => { backend = await startBackend(); browser = await launchBrowser(); });
after(async () => { await browser?.close(); backend?.stop(); });

const next = page => page.locator('.footer button', { hasText: 'Next' }).click();

// Regular sign-in up to the visitor details of the given type.
async function toDetails(page, type) {
  await passGreeting(page);
  await searchVisitor(page, null);
  await pickVisitorType(page, type);
}

test('the greeting switches the app to French and back in place, without loading the page again', async () => {
  const page = await openPage(browser, await backend.link('RegularSignIn'));
  await page.locator('.greetings').waitFor();
  await page.evaluate(() => { window.notReloaded = true; });
  await page.getByRole('button', { name: 'français (Canada)' }).click();

  await page.locator('.screen .label', { hasText: 'Bienvenue' }).waitFor();
  assert.equal(await page.locator('.greetings-text').innerText(), 'Enregistrez votre visite.');
  assert.equal(await page.locator('.footer button').innerText(), 'Suivant');
  await page.getByRole('button', { name: 'English' }).click();
  await page.locator('.screen .label', { hasText: 'Welcome' }).waitFor();
  assert.equal(await page.evaluate(() => window.notReloaded), true);
  assert.deepEqual(page.appErrors, []);
});

test('the enabled visitor types are offered; a Contractor gets the default host, so host search is passed over', async () => {
  const page = await openPage(browser, await backend.link('RegularSignIn'));
  await passGreeting(page);
  await searchVisitor(page, null);
  await page.locator('.btn-selector').first().waitFor();
  assert.deepEqual(await page.locator('.btn-selector').allInnerTexts(), ['Visitor', 'Contractor']);
  await pickVisitorType(page, 'Contractor');
  await fillVisitorDetails(page, { name: 'Carl Contractor', email: 'carl@example.com' });
  await fillAdditionalInfo(page, { phone: '514 555 0199', purpose: 'Maintenance' });
  await answerVaccination(page, 'No');
  await answerYesNo(page, 'No');

  await page.locator('.picture-taking').waitFor();
  assert.equal(await page.getByText('Who are you visiting?').count(), 0);
});

test('visitor details refuse a mistyped e-mail, then move on once it is fixed', async () => {
  const page = await openPage(browser, await backend.link('RegularSignIn'));
  await toDetails(page, 'Visitor');
  await page.fill('#VisitorName', 'Jane Doe');
  await page.fill('#EmailAddress', 'jane.doe.example.com');
  await next(page);

  const email = page.locator('.data-field:has(#EmailAddress)');
  await email.locator('.validation-message', { hasText: 'Please enter a valid e-mail address.' }).waitFor();
  await page.fill('#EmailAddress', 'jane.doe@example.com');
  await next(page);
  await page.locator('#PhoneNumber').waitFor();
});

test('additional info: a required field left empty is shown and scrolled to; all five kinds come back after Previous', async () => {
  const page = await openPage(browser, await backend.link('RegularSignIn'));
  await toDetails(page, 'Visitor');
  await fillVisitorDetails(page, { name: 'Ann Example', email: 'ann@example.com' });

  // The purpose field starts below the fold of this small window.
  await page.setViewportSize({ width: 360, height: 180 });
  await fillAdditionalInfo(page, { phone: '+1 514 555 0100' }, false);
  await next(page);
  const purpose = page.locator('.data-field:has(#VisitPurpose)');
  await purpose.locator('.validation-message', { hasText: 'This field is required.' }).waitFor();
  await page.waitForFunction(() => document.getElementById('VisitPurpose').getBoundingClientRect().bottom < 140);
  await page.setViewportSize({ width: 360, height: 640 });

  await fillAdditionalInfo(page, { emergencyEmail: 'mom@example.com', purpose: 'Interview', date: '2030-05-06',
    time: { hour: '03', minute: '45', ampm: 'PM' } });
  await page.locator('.yes-no-choice').waitFor();
  await page.locator('.arrow-back').click();

  await page.locator('#PhoneNumber').waitFor();
  const values = await Promise.all(['#PhoneNumber', '#EmergencyContactEmail', '#VisitPurpose', '.sf-datepicker-input']
    .map(s => page.inputValue(s)));
  assert.deepEqual(values, ['+1 514 555 0100', 'mom@example.com', 'Interview', '2030-05-06']);
  assert.equal(await page.locator('.time-picker-form-control').innerText(), '03:45 PM');
});

test('a yes/no answer is stored on the visitor; a denied visitor ends on the generic text screen, without buttons', async () => {
  const page = await openPage(browser, await backend.link('RegularSignIn'));
  const validated = page.waitForRequest(r => r.url().endsWith('/visitor/validate'));
  await toDetails(page, 'Visitor');
  await fillVisitorDetails(page, { name: 'Dan Denied', email: 'denied@example.com' });
  await fillAdditionalInfo(page, { phone: '514 555 0123', purpose: 'Delivery' });
  await answerYesNo(page, 'Yes');
  await pickHost(page, 'Alice Martin');
  await takePhoto(page, fileURLToPath(new URL('fixtures/visitor.png', import.meta.url)));

  const fields = (await validated).postDataJSON().visitorInfo.GeneralInformation.FieldsData;
  assert.equal(fields.NeedsParking, 'Yes');
  await page.locator('.screen .label', { hasText: 'Access denied' }).waitFor();
  assert.equal(await page.locator('.generic-text').innerText(), "You can't sign in. Please see reception.");
  assert.equal(await page.locator('.footer, .arrow-back').count(), 0);
});
