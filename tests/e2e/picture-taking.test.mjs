import { test, before, after } from 'node:test';
import assert from 'node:assert/strict';
import { fileURLToPath } from 'node:url';
import { startBackend, launchBrowser, openPage } from './helpers.mjs';
import { passGreeting, searchVisitor, pickVisitorType, fillVisitorDetails, fillAdditionalInfo, answerYesNo, pickHost, takePhoto } from './flow.mjs';

const photo = fileURLToPath(new URL('fixtures/visitor.png', import.meta.url)); // 120 × 120
const visitor = { name: 'Pat Photo', email: 'pat.photo@example.com' };
const info = { phone: '+1 555 123 4567', purpose: 'Meeting' };

let backend, browser;
before(async () => { backend = await startBackend(); browser = await launchBrowser(); });
after(async () => { await browser?.close(); backend?.stop(); });

test('an uploaded, cropped photo shows in the summary, whose picture opens the photo screen again', async () => {
  const page = await openPage(browser, await backend.link('PreRegistration'));
  await passGreeting(page);
  await fillVisitorDetails(page, visitor);
  await fillAdditionalInfo(page, info);
  await takePhoto(page, photo);
  await page.locator('.footer button', { hasText: 'Accept' }).click();

  const summaryPhoto = page.locator('.summary img.main-visitor-image');
  await summaryPhoto.waitFor();
  const src = await summaryPhoto.getAttribute('src');
  assert.match(src, /^data:image\//);
  // The editor's default crop box is smaller than the picture.
  const width = await summaryPhoto.evaluate(img => img.decode().then(() => img.naturalWidth));
  assert.ok(width > 0 && width < 120, `cropped width ${width}`);

  await summaryPhoto.click();
  assert.equal(await page.locator('.picture-taking img.visitor-photo').getAttribute('src'), src);
  assert.deepEqual(page.appErrors, []);
});

test('Next without a photo on the regular sign-in, which requires one, warns and stays', async () => {
  const page = await openPage(browser, await backend.link('RegularSignIn'));
  await passGreeting(page);
  await searchVisitor(page, null);
  await pickVisitorType(page, 'Visitor');
  await fillVisitorDetails(page, visitor);
  await fillAdditionalInfo(page, info);
  await answerYesNo(page, 'No');
  await pickHost(page, 'Alice Martin');

  await page.locator('.picture-taking').waitFor();
  await page.locator('.footer button', { hasText: 'Next' }).click();
  const warning = page.locator('.warning');
  await warning.getByText('Please take a photo to continue.').waitFor();
  await warning.getByRole('button', { name: 'OK' }).click();
  await warning.waitFor({ state: 'detached' });
  assert.equal(await page.locator('.picture-taking img.visitor-photo').count(), 1);
  assert.deepEqual(page.appErrors, []);
});
