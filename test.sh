#!/usr/bin/env bash
# Builds and starts the module (start.sh), then runs the tests against the running site.
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
# the affiliate networks' stand-in answers from the tests' own data
export AFFILIATE_DATA="$ROOT/tests/Site.Tests/affiliate-data.txt"
bash "$ROOT/start.sh"
set +e
dotnet test "$ROOT/tests/Site.Tests/Site.Tests.csproj" -nologo 2>&1 | tee /tmp/shopprofile-${SHOP_PORT:-8080}/test.log
rc=${PIPESTATUS[0]}
passed=$(grep -oE "Passed: +[0-9]+" /tmp/shopprofile-${SHOP_PORT:-8080}/test.log | grep -oE "[0-9]+" | tail -1)
failed=$(grep -oE "Failed: +[0-9]+" /tmp/shopprofile-${SHOP_PORT:-8080}/test.log | grep -oE "[0-9]+" | tail -1)
echo "${passed:-0} passed, ${failed:-0} failed"
exit $rc
