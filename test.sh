#!/bin/bash
# Builds and starts everything (start.sh), then runs every test under Mono; the last line is
# "N passed, N failed".
cd "$(dirname "$0")"
bash start.sh || exit 1
runner=$(find "$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: //')xunit.runner.console/2.9.3" -path '*net452/xunit.console.exe')
mono "$runner" tests/bin/Tests.dll -parallel none | tee .run/tests.log
sum() { sed -n "s/.*$1: \([0-9]*\).*/\1/p" .run/tests.log | awk '{s+=$1} END {print s+0}'; }
total=$(sum Total); failed=$(( $(sum Errors) + $(sum Failed) )); skipped=$(sum Skipped)
echo "$(( total - failed - skipped )) passed, $failed failed"
[ "$failed" = 0 ] && [ "$total" != 0 ]
