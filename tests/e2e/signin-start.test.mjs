import { test, before, after } from 'node:test';
import assert from 'node:assert/strict';
import { startBackend, launchBrowser, openPage } from './helpers.mjs';

let backend, browser;
before(async () => { backend = await startBackend(); browser = await launchBrowser(); });
after(async () => { await browser?.close(); backend?.stop(); });

test('a regular sign-in link shows the greeting screen with the site logo', async () => {
  const page = await openPage(browser, await backend.link('RegularSignIn'));
  await page.locator('.screen .label', { hasText: 'Welcome' }).waitFor();
  const logo = page.locator('img.logo');
  assert.match(await logo.getAttribute('src'), /\/api\/backend\/images\/logo\.png$/);
  assert.ok(await logo.evaluate(img => img.complete && img.naturalWidth > 0));
  assert.deepEqual(page.appErrors, []);
});

test('a wrong TOTP shows the localized invalid-code message', async () => {
  const url = (await backend.link('RegularSignIn')).replace(/totp=\d+/, 'totp=000000');
  const page = await openPage(browser, url);
  await page.locator('.error-message', { hasText: 'The code has expired' }).waitFor();
});

test('a guest who is too early sees the too-early message with the start time', async () => {
  const page = await openPage(browser, await backend.link('TouchlessSignInTooEarly'));
  const message = page.locator('.error-message');
  await message.waitFor();
  assert.match(await message.innerText(), /^You are too early\. Sign-in opens at \d\d:\d\d [AP]M on \d{4}-\d\d-\d\d\.$/);
});
