#!/usr/bin/env bash
# Builds the solution and runs all tests: unit tests, then the end-to-end suite.
set -euo pipefail
cd "$(dirname "$0")"
dotnet test SignInApp.sln
