#!/usr/bin/env bash
# Builds every part and runs the tests under Mono. Run from the project root: ./build.sh
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Tara.slnx -nologo -v:q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
set +e
mono "$runner" tests/Tara.Tests/bin/Debug/Tara.Tests.dll -noshadow -parallel none 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
set -e
total=$(grep -oE 'Total: [0-9]+' "$log" | tail -1 | grep -oE '[0-9]+' || echo 0)
failed=$(( $(grep -oE 'Failed: [0-9]+' "$log" | tail -1 | grep -oE '[0-9]+' || echo 0) + $(grep -oE 'Errors: [0-9]+' "$log" | tail -1 | grep -oE '[0-9]+' || echo 0) ))
skipped=$(grep -oE 'Skipped: [0-9]+' "$log" | tail -1 | grep -oE '[0-9]+' || echo 0)
echo "$((total - failed - skipped)) passed, $failed failed, $skipped skipped"
rm -f "$log"
exit $rc
