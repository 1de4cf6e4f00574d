import { test, before, after } from 'node:test';
import assert from 'node:assert/strict';
import { startBackend, launchBrowser, openPage } from './helpers.mjs';
import { passGreeting, pickVisitorType, searchVisitor, answerYesNo } from './flow.mjs';

let backend, browser;
before(async () => { backend = await startBackend(); browser = await launchBrowser(); });
after(async () => { await browser?.close(); backend?.stop(); });

async function openSearch() {
  const page = await openPage(browser, await backend.link('RegularSignIn'));
  await passGreeting(page);
  return page;
}

test('a returning visitor found by e-mail sees her details, Next passes the screens she filled before, and the unsigned agreement is offered to sign', async () => {
  const page = await openSearch();
  await searchVisitor(page, 'rita.returning@example.com');
  const details = page.locator('.summary');
  await page.locator('.screen .label', { hasText: 'Welcome back' }).waitFor();
  assert.equal((await details.locator('.full-name').innerText()).replace(/\s+/g, ' '), 'Rita Returning');
  assert.deepEqual(await details.locator('.section .value').allInnerTexts(), ['Visitor', 'Acme', 'Alice Martin']);

  await page.locator('.footer button', { hasText: 'Next' }).click();
  await answerYesNo(page, 'No');
  // She has not signed the agreement in an earlier visit, so it is offered to sign.
  await page.locator('.screen', { hasText: 'Visitor agreement' }).waitFor();
  await page.locator('.footer button', { hasText: 'Accept and sign' }).waitFor();
  assert.deepEqual(page.appErrors, []);
});

test('an unknown e-mail goes on as a new visitor with the e-mail prefilled', async () => {
  const page = await openSearch();
  await searchVisitor(page, 'new.person@example.com');
  await pickVisitorType(page, 'Visitor');
  await page.locator('#EmailAddress').waitFor();
  assert.equal(await page.inputValue('#EmailAddress'), 'new.person@example.com');
});

test('an e-mail without @ shows the validation message and stays on the search', async () => {
  const page = await openSearch();
  const input = page.locator('.screen input.input-search-control');
  await input.fill('rita.returning.example.com');
  await page.locator('.screen button', { hasText: 'Proceed' }).click();
  await page.locator('.screen .validation-message', { hasText: 'Please enter a valid e-mail address.' }).waitFor();
  assert.equal(await input.inputValue(), 'rita.returning.example.com');
});
