#!/usr/bin/env bash
# Builds every part of VelnoTra and runs the tests: bash build.sh
# Needs the .NET SDK, mono (mono-devel), xvfb-run and gcc.
set -euo pipefail
cd "$(dirname "$0")"

# The device stand-in (stubs/device): the boards' native libraries, built from C into bin/,
# with its device list next to them.
mkdir -p bin
for lib in Board1043:board1043 Board1049:board1049 Board1077:board1077 Board1187:board1187 GarleRioDetection:detection; do
  gcc -std=gnu11 -O2 -fPIC -shared -fvisibility=hidden -o "bin/lib${lib%%:*}.so" \
    "stubs/device/${lib##*:}.c" stubs/device/device.c -lm -lpthread
done
cp stubs/device/devices.txt bin/devices.txt

dotnet build VelnoTra.sln -c Release -nologo -v quiet

export MONO_IOMAP=all
export LD_LIBRARY_PATH="$PWD/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
# Under Mono the runner can stay alive after its summary, when a pipe thread is still blocked in
# a read; it is ended then, and the result is taken from the summary.
set +e
setsid xvfb-run -a mono "$runner" bin/VelnoTra.Tests.dll -noshadow -noappdomain -parallel none > bin/test-output.txt 2>&1 &
runner_pid=$!
tail -f --pid=$runner_pid bin/test-output.txt &
waited=0
while kill -0 $runner_pid 2>/dev/null; do
  if grep -q "=== TEST EXECUTION SUMMARY ===" bin/test-output.txt; then
    waited=$((waited + 1))
    if [ $waited -gt 30 ]; then kill -- -$runner_pid 2>/dev/null; break; fi
  fi
  sleep 1
done
wait $runner_pid 2>/dev/null
set -e
summary=$(grep -oE "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" bin/test-output.txt | tail -n 1)
status=1
if [ -n "$summary" ] && echo "$summary" | grep -q "Errors: 0, Failed: 0"; then status=0; fi
total=$(echo "$summary" | sed -E 's/Total: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+)/\1/')
echo "$((total - failed)) passed, $((failed + errors)) failed"
exit $status
