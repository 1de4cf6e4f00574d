#!/usr/bin/env bash
# Builds the solution and runs all tests: unit tests, then the end-to-end suite against the stub
# backend (needs Debian's chromium and `npm ci` in tests/e2e, as .ci/run does).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build SignInApp.sln
dotnet test SignInApp.sln --no-build
cd tests/e2e
npm test
