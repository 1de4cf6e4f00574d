import { test, before, after } from 'node:test';
import assert from 'node:assert/strict';
import { fileURLToPath } from 'node:url';
import { startBackend, launchBrowser, openPage } from './helpers.mjs';
import { passGreeting, searchVisitor, pickVisitorType, fillVisitorDetails, fillAdditionalInfo, answerYesNo, pickHost,
  takePhoto, acceptAllDocuments, finishSummary } from './flow.mjs';

// Two sites: the usual one, and one where a sign-in must be finished at a kiosk.
let backend, kioskSite, browser;
before(async () => {
  [backend, kioskSite, browser] = await Promise.all([startBackend(), startBackend({ BACKEND_KIOSK_COMPLETION: '1' }), launchBrowser()]);
});
after(async () => { await browser?.close(); backend?.stop(); kioskSite?.stop(); });

const next = page => page.locator('.footer button', { hasText: 'Next' }).click();
const completion = (page, kind) => page.waitForResponse(r => r.url().endsWith(`/complete/${kind}`));
const summaryValues = page => page.locator('.summary .section .value').allInnerTexts();

async function assertSuccess(page) {
  await page.locator('.success-message', { hasText: 'Thank you! You are all set.' }).waitFor();
  assert.equal(new URL(page.url()).pathname, '/success');
  assert.deepEqual(page.appErrors, []);
}

// Visitor details prefilled from the link: checks them, then Next.
async function keepDetails(page, name, email) {
  await page.locator('#VisitorName').waitFor();
  assert.deepEqual([await page.inputValue('#VisitorName'), await page.inputValue('#EmailAddress')], [name, email]);
  await next(page);
}

// Pre-registration from the prefilled details on: additional info, the optional photo passed over, the
// consent accepted, Finish; then the QR code the backend gave is shown and the page stays.
async function preRegister(page, name, email, withPhoto) {
  const completed = completion(page, 'preregistration');
  await passGreeting(page);
  await keepDetails(page, name, email);
  await fillAdditionalInfo(page, { phone: '514 555 0177', purpose: 'Interview' });
  if (withPhoto) {
    await page.locator('.picture-taking').waitFor();
    await next(page);
  }
  await page.locator('.legal-document', { hasText: 'We keep your details' }).waitFor();
  await page.locator('.footer').getByRole('button', { name: 'Accept', exact: true }).click();
  await finishSummary(page);
  const qrCode = await (await completed).json();
  assert.match(qrCode, /^[0-9A-F]{12}$/);
  await page.locator('.pre-registration', { hasText: 'Show this QR code when you arrive.' }).waitFor();
  assert.equal(await page.locator('.pre-registration img.sf-qrcode').getAttribute('alt'), qrCode);
  assert.equal(new URL(page.url()).pathname, '/preregistration');
  assert.deepEqual(page.appErrors, []);
}

// The employee's expected visitor (Erin Expected, host known): details, the server's check, documents, Finish.
async function employeeSignIn(page) {
  await passGreeting(page);
  await keepDetails(page, 'Erin Expected', 'erin.expected@example.com');
  await acceptAllDocuments(page);
  await finishSummary(page);
}

test('a regular sign-in walks the whole flow to the success page', async () => {
  const page = await openPage(browser, await backend.link('RegularSignIn'));
  const completed = completion(page, 'signin');
  await passGreeting(page);
  await searchVisitor(page, null);
  await pickVisitorType(page, 'Visitor');
  await fillVisitorDetails(page, { name: 'Nina Newcomer', email: 'nina.newcomer@example.com', company: 'Vandelay' });
  await fillAdditionalInfo(page, { phone: '514 555 0142', purpose: 'Interview' });
  await answerYesNo(page, 'No');
  await pickHost(page, 'Carol Nguyen', 'carol');
  await takePhoto(page, fileURLToPath(new URL('fixtures/visitor.png', import.meta.url)));
  await acceptAllDocuments(page);
  await finishSummary(page);

  const sent = (await completed).request().postDataJSON();
  assert.deepEqual([sent.flowType, sent.consumer, sent.guestId], [0, 0, null]);
  assert.equal(sent.visitorInfo.GeneralInformation.FieldsData.VisitorName, 'Nina Newcomer');
  await assertSuccess(page);
});

test('touchless sign-in from a guest link: details and host come from the guest', async () => {
  const page = await openPage(browser, await backend.link('TouchlessSignIn'));
  const completed = completion(page, 'signin');
  await passGreeting(page);
  await keepDetails(page, 'Gina Guest', 'gina.guest@example.com');
  await fillAdditionalInfo(page, { phone: '514 555 0188', purpose: 'Delivery' });
  await page.locator('.picture-taking').waitFor();
  await next(page);
  await acceptAllDocuments(page);
  await page.locator('.summary').waitFor();
  assert.ok((await summaryValues(page)).includes('Alice Martin'));
  await finishSummary(page);

  const sent = (await completed).request().postDataJSON();
  assert.deepEqual([sent.flowType, sent.guestId], [1, '44444444-4444-4444-8444-000000000001']);
  await assertSuccess(page);
});

test('pre-registration from a guest link ends with the guest\'s QR code', async () => {
  const page = await openPage(browser, await backend.link('PreRegistration'));
  await preRegister(page, 'Pat Prereg', 'pat.prereg@example.com', true);
});

test('employee pre-registration ends with the invited visitor\'s QR code', async () => {
  const page = await openPage(browser, await backend.link('EmployeePreRegistration'));
  await preRegister(page, 'Paul Invited', 'paul.invited@example.com', false);
});

test('employee sign-in: the expected visitor signs in', async () => {
  const page = await openPage(browser, await backend.link('EmployeeSignIn'));
  const completed = completion(page, 'signin');
  await employeeSignIn(page);
  assert.equal((await completed).request().postDataJSON().flowType, 4);
  await assertSuccess(page);
});

test('employee sign-out shows the signed-in visit, then signs it out', async () => {
  const page = await openPage(browser, await backend.link('EmployeeSignOut'));
  const completed = completion(page, 'signout');
  await page.locator('.summary .full-name', { hasText: 'Sam Signedin' }).waitFor();
  assert.deepEqual(await summaryValues(page), ['Contractor', 'Initech', 'Bob Tremblay']);
  await finishSummary(page);

  assert.equal((await completed).request().postDataJSON().sessionInfo.GeneralInformation.VisitorId,
    '66666666-6666-4666-8666-000000000002');
  await assertSuccess(page);
});

test('a sign-in to be finished at a kiosk shows its QR for the kiosk the visitor picks', async () => {
  const page = await openPage(browser, await kioskSite.link('EmployeeSignIn'));
  const completed = completion(page, 'signin');
  await employeeSignIn(page);
  const incompleteId = await (await completed).json();
  assert.match(incompleteId, /^[0-9a-f-]{36}$/);

  const screen = page.locator('.sign-in-incomplete');
  const qr = screen.locator('img.sf-qrcode');
  await qr.waitFor();
  assert.equal(await qr.getAttribute('alt'), `${incompleteId}|33333333-3333-4333-8333-000000000001`);
  await screen.locator('.custom-select-component').click();
  await screen.locator('li', { hasText: 'Warehouse kiosk' }).click();
  await page.waitForFunction(id => document.querySelector('.sign-in-incomplete img.sf-qrcode').alt === id,
    `${incompleteId}|33333333-3333-4333-8333-000000000002`);
  assert.equal(new URL(page.url()).pathname, '/');
  assert.deepEqual(page.appErrors, []);
});

test('with consumer=Kiosk the app hands over to the companion app instead of the success page', async () => {
  const page = await openPage(browser, `${await kioskSite.link('EmployeeSignOut')}&consumer=Kiosk`);
  const handover = page.waitForRequest(r => r.url().startsWith('zalsarel:'));
  await finishSummary(page);
  assert.equal((await handover).url(), 'zalsarel://companion/signoutcompleted?success=true');
  assert.equal(await page.locator('.success-message').count(), 0);
});
