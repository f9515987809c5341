#!/bin/bash
# Builds and starts everything (start.sh), then runs every test under Mono; the last line is
# "N passed, N failed".
cd "$(dirname "$0")"
bash start.sh || exit 1
runner=$(dirname "$(find "$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: //')xunit.runner.console/2.9.3" -path '*net452/xunit.console.exe')")
mono "$runner/xunit.console.exe" tests/bin/Tests.dll -parallel none | tee .run/tests.log
total=$(sed -n 's/.*Total: \([0-9]*\).*/\1/p' .run/tests.log | tail -1)
failed=$(sed -n 's/.*Errors: \([0-9]*\), Failed: \([0-9]*\).*/\1 \2/p' .run/tests.log | tail -1 | awk '{print $1+$2}')
skipped=$(sed -n 's/.*Skipped: \([0-9]*\).*/\1/p' .run/tests.log | tail -1)
echo "$(( ${total:-0} - ${failed:-0} - ${skipped:-0} )) passed, ${failed:-1} failed"
[ "${failed:-1}" = 0 ] && [ "${total:-0}" != 0 ]
