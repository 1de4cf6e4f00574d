import { test, before, after } from 'node:test';
import assert from 'node:assert/strict';
import { startBackend, launchBrowser, openPage } from './helpers.mjs';
import { passGreeting, fillVisitorDetails, answerAgreement, drawSignature, videoEnded } from './flow.mjs';

// The employee's expected visitor (details prefilled, host known) reaches the documents right after
// the server's check. The tests share two walks through the documents, in their order.
let backend, browser, page;
before(async () => { backend = await startBackend(); browser = await launchBrowser(); });
after(async () => { await browser?.close(); backend?.stop(); });

async function openDocuments() {
  page = await openPage(browser, await backend.link('EmployeeSignIn'));
  await passGreeting(page);
  await fillVisitorDetails(page, { name: 'Erin Expected', email: 'erin.expected@example.com' });
}

const header = text => page.locator('.screen > .label', { hasText: text });
const button = name => page.locator('.footer').getByRole('button', { name, exact: true });
const dialogButton = name => page.locator('.blazored-modal').getByRole('button', { name, exact: true });
const status = (document, css) => page.locator('.summary .section', { hasText: document }).locator(css).waitFor();

test('a sectional document refuses a wrong quiz answer, then is accepted and signed with a drawing', async () => {
  await openDocuments();
  await header('Visitor agreement').waitFor();
  await page.getByText('Thank you for keeping our site safe.').waitFor();
  await answerAgreement(page, 'In the cafeteria');
  await button('Accept and sign').click();
  await page.locator('.legal-documents-question-container', { hasText: 'in case of fire?' })
    .locator('.validation-message', { hasText: 'Wrong answer.' }).waitFor();
  assert.equal(await page.locator('.validation-message').count(), 1);
  assert.equal(await page.locator('.signature-modal').count(), 0);

  await page.getByRole('button', { name: 'In the parking lot' }).click();
  await button('Accept and sign').click();
  await drawSignature(page);
  await dialogButton('Accept and sign').click();
  await header('Site safety policy').waitFor();
});

test('a PDF document renders its page, zooms in and is accepted', async () => {
  const canvas = page.locator('#viewer canvas').first();
  await canvas.waitFor();
  const inked = await canvas.evaluate(c => c.getContext('2d').getImageData(0, 0, c.width, c.height).data.some((v, i) => i % 4 < 3 && v < 128));
  assert.ok(inked, 'the PDF page shows text');
  const width = await canvas.evaluate(c => c.clientWidth);
  await page.locator('.pdf-btn-action-increase').click();
  await page.waitForFunction(w => document.querySelector('#viewer canvas')?.clientWidth > w, width);
  await button('Accept').click();
  await header('Safety video').waitFor();
});

test('a mandatory video can be accepted only once it has played to its end', async () => {
  await button('Accept').click();
  await page.locator('.validation-message', { hasText: 'Please watch the whole video.' }).waitFor();
  assert.ok(await header('Safety video').isVisible());
  await videoEnded(page);
  await button('Accept').click();
  await header('Proof of insurance').waitFor();
});

test('an optional document is declined only once the visitor confirms', async () => {
  await button('Decline').click();
  await dialogButton('No').click();
  await page.locator('.confirmation').waitFor({ state: 'detached' });
  assert.ok(await header('Proof of insurance').isVisible());
  // Previous leads to the document before, whose decision stands.
  await page.locator('img.arrow-back').click();
  await header('Safety video').waitFor();
  await button('Accept').click();
  await button('Decline').click();
  await dialogButton('Yes').click();
  await status('Proof of insurance', '.declined');
  await status('Safety video', '.viewed');
  assert.deepEqual(page.appErrors, []);
});

// A second walk through the documents.
test('accept and sign: an empty or cleared signature is refused, a typed name signs', async () => {
  await openDocuments();
  await answerAgreement(page, 'In the parking lot');
  await button('Accept and sign').click();
  await dialogButton('Accept and sign').click();
  await page.locator('.signature-modal .validation-message', { hasText: 'A signature is required.' }).waitFor();
  await drawSignature(page);
  await page.locator('#signature-modal-erase').click();
  await dialogButton('Accept and sign').click();
  assert.ok(await page.locator('.signature-modal').isVisible());

  await dialogButton('Type').click();
  const name = page.locator('#signature-text-input');
  assert.equal(await name.inputValue(), 'Erin Expected');
  await name.fill('E. Expected');
  await dialogButton('Accept and sign').click();
  await header('Site safety policy').waitFor();
});

test('an uploaded file is listed with Remove, and the document is accepted with it', async () => {
  await page.locator('#viewer canvas').first().waitFor();
  await button('Accept').click();
  await videoEnded(page);
  await button('Accept').click();
  const file = { name: 'insurance.pdf', mimeType: 'application/pdf', buffer: Buffer.from('%PDF-1.4 insurance') };
  const listed = page.locator('.uploaded-file', { hasText: 'insurance.pdf' });
  await page.locator('#fileUploader').setInputFiles(file);
  await listed.locator('.remove-icon').click();
  await listed.waitFor({ state: 'detached' });
  await page.locator('#fileUploader').setInputFiles(file);
  await listed.waitFor();
  await button('Next').click();
  await status('Proof of insurance', '.accepted');
  assert.deepEqual(page.appErrors, []);
});
