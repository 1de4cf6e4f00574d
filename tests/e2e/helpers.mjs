// Shared setup of the end-to-end tests: starts the stub backend (which serves the app) and
// Debian's chromium through playwright-core.
import { spawn } from 'node:child_process';
import { fileURLToPath } from 'node:url';
import { createServer } from 'node:net';
import { chromium } from 'playwright-core';

const root = fileURLToPath(new URL('../..', import.meta.url));
function freePort() {
  return new Promise(resolve => {
    const server = createServer().listen(0, '127.0.0.1', () => {
      const { port } = server.address();
      server.close(() => resolve(port));
    });
  });
}

export async function startBackend(env = {}) {
  const port = await freePort();
  const baseUrl = `http://127.0.0.1:${port}`;
  const proc = spawn('dotnet', ['run', '--no-build', '--no-launch-profile', '--project', 'stubs/Backend', '--', '--urls', baseUrl],
    { cwd: root, env: { ...process.env, ...env }, stdio: ['ignore', 'pipe', 'pipe'] });
  let output = '';
  proc.stdout.on('data', d => { output += d; });
  proc.stderr.on('data', d => { output += d; });
  for (let i = 0; i < 120; i++) {
    try {
      const res = await fetch(`${baseUrl}/links`);
      if (res.ok) break;
    } catch { /* not up yet */ }
    if (proc.exitCode !== null) throw new Error(`backend exited:\n${output}`);
    await new Promise(r => setTimeout(r, 500));
  }
  return {
    baseUrl,
    async link(flow) {
      const links = await (await fetch(`${baseUrl}/links`)).json();
      return links.find(l => l.flow === flow).url;
    },
    stop() { proc.kill(); }
  };
}

export async function launchBrowser() {
  return chromium.launch({
    executablePath: '/usr/bin/chromium',
    args: ['--no-sandbox', '--disable-gpu', '--disable-quic', '--no-first-run', '--disable-background-networking',
      '--disable-component-update', '--disable-sync']
  });
}

// A page that records the app's own errors (.NET exceptions and script errors).
export async function openPage(browser, url) {
  const page = await browser.newPage();
  page.appErrors = [];
  page.on('pageerror', e => page.appErrors.push(e.message));
  page.on('console', m => {
    if (m.type() === 'error' && !m.text().includes('Failed to load resource')) page.appErrors.push(m.text());
  });
  await page.goto(url);
  return page;
}
