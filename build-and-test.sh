#!/usr/bin/env bash
# Builds the whole solution, then runs every test project under Mono (in a virtual X display).
# Fails when the build fails, when a test fails, or when a test project ran no test.
set -euo pipefail
cd "$(dirname "$0")"
rm -rf TestResults
dotnet build Suite.sln -c Release
# One test project and one test collection at a time: Mono on arm64 has crashed loading types
# while several test threads started at once. A test that hangs for 20 minutes ends its run, named.
MONO_IOMAP=all xvfb-run -a dotnet test Suite.sln -c Release --no-build -m:1 \
  --blame-hang-timeout 20m --blame-hang-dump-type none \
  --results-directory TestResults --logger trx -- xUnit.ParallelizeTestCollections=false
shopt -s nullglob
trx=(TestResults/*.trx)
[ ${#trx[@]} -gt 0 ] || { echo "no test results"; exit 1; }
for f in "${trx[@]}"; do
  total=$(grep -o '<Counters total="[0-9]*"' "$f" | grep -o '[0-9]*' || echo 0)
  [ "${total:-0}" -gt 0 ] || { echo "$f: no test ran"; exit 1; }
done
