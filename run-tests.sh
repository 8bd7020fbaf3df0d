#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono in a virtual display, in th-TH.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/GuardTourSystem.Tests/GuardTourSystem.Tests.csproj -c Release -nologo -v q
out=tests/GuardTourSystem.Tests/bin/Release
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe
log=$(mktemp)
export GUARDTOUR_SERIAL_PORT=$(mktemp -d)/COM1 GUARDTOUR_SERIAL_READER=$(mktemp)
bash stubs/serial/start.sh & serial=$!; trap 'kill $serial' EXIT
until [ -e "$GUARDTOUR_SERIAL_PORT.reader" ] || ! kill -0 $serial 2>/dev/null; do sleep 0.1; done
set +e
(cd "$out" && LANG=th_TH.UTF-8 MONO_IOMAP=all xvfb-run -a env LD_PRELOAD="${GUARDTOUR_SERIAL_PORT%/*}/ptymodem.so" mono "$runner" GuardTourSystem.Tests.dll -noshadow -parallel none) 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
set -e
line=$(grep -E '=== TEST EXECUTION SUMMARY ===' -A3 "$log" | grep -E 'Total: ' | tail -1)
total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit $rc
