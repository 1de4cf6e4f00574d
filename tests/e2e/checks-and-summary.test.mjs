import { test, before, after } from 'node:test';
import assert from 'node:assert/strict';
import { fileURLToPath } from 'node:url';
import { startBackend, launchBrowser, openPage } from './helpers.mjs';
import {
  passGreeting, searchVisitor, pickVisitorType, fillVisitorDetails, fillAdditionalInfo, answerYesNo, answerVaccination,
  uploadVaccinationQr, pickHost, takePhoto, acceptAllDocuments
} from './flow.mjs';

const fixture = name => fileURLToPath(new URL(`fixtures/${name}`, import.meta.url));

let backend, browser;
before(async () => { backend = await startBackend(); browser = await launchBrowser(); });
after(async () => { await browser?.close(); backend?.stop(); });

// A first-time visitor of the regular flow, up to the screen after the additional info.
async function start(type) {
  const page = await openPage(browser, await backend.link('RegularSignIn'));
  await passGreeting(page);
  await searchVisitor(page, null);
  await pickVisitorType(page, type);
  await fillVisitorDetails(page, { name: 'Dana First', email: 'dana.first@example.com', company: 'Globex' });
  await fillAdditionalInfo(page, { phone: '+1 555 0100', purpose: 'Meeting' });
  return page;
}

test('vaccination check: a QR code that is no certificate cannot be read, a certificate moves on', async () => {
  const page = await start('Contractor');
  await answerVaccination(page, 'Yes', fixture('qr-no-certificate.png'));
  await page.locator('.vaccine-qr-error', { hasText: 'The QR code could not be read.' }).waitFor();
  await uploadVaccinationQr(page, fixture('qr-hc1.png'));
  await page.locator('.yes-no-choice').waitFor();
  assert.deepEqual(page.appErrors, []);
});

test('host selection: pinned hosts, a search with no match, then a match is picked', async () => {
  const page = await start('Visitor');
  await answerYesNo(page, 'No');
  const hosts = page.locator('.host-selection .host');
  await hosts.nth(1).waitFor();
  assert.deepEqual(await hosts.locator('.host-name').allInnerTexts(), ['Alice Martin', 'Bob Tremblay']);
  // Alice's picture comes from the backend; Bob has none and shows the default avatar.
  await page.waitForFunction(() => [...document.querySelectorAll('.host img')].every(img => img.complete));
  const pictures = await hosts.locator('img').evaluateAll(imgs => imgs.map(img => [img.getAttribute('src'), img.naturalWidth > 0]));
  assert.match(pictures[0][0], /\/api\/backend\/images\/host\?.*hostId=1$/);
  assert.deepEqual(pictures.map(p => p[1]), [true, true]);
  assert.equal(pictures[1][0], 'assets/icons/host-avatar-default.svg');

  await page.locator('.host-selection input').pressSequentially('Carl');
  await page.locator('.host-not-found', { hasText: 'Host not found' }).waitFor();
  await pickHost(page, 'Carol Nguyen', 'Carol');
  await page.locator('.picture-taking').waitFor();
  assert.deepEqual(page.appErrors, []);
});

test('summary: shows the visit, a tapped host is changed and Next returns to it', async () => {
  const page = await start('Visitor');
  await answerYesNo(page, 'No');
  await pickHost(page, 'Alice Martin');
  await takePhoto(page, fixture('visitor.png'));
  await acceptAllDocuments(page);
  const summary = page.locator('.summary');
  await summary.waitFor();
  assert.equal(await summary.locator('.full-name').innerText(), 'Dana First');
  assert.deepEqual(await summary.locator('.value').allInnerTexts(), ['Visitor', 'Globex', 'Alice Martin']);
  assert.ok(await summary.locator('.accepted').count() > 0);

  await summary.locator('.section', { hasText: 'Alice Martin' }).click();
  await pickHost(page, 'Bob Tremblay');
  // Along the flow again: the photo is kept, the visit is validated again, the documents are shown again.
  await page.locator('.picture-taking img.visitor-photo').waitFor();
  await page.locator('.footer button', { hasText: 'Next' }).click();
  await acceptAllDocuments(page);
  await page.locator('.summary .section', { hasText: 'Bob Tremblay' }).waitFor();
  assert.deepEqual(page.appErrors, []);
});
