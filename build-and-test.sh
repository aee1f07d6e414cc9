#!/usr/bin/env bash
# Builds the whole suite and runs every test (needs mono and an X display: see README).
set -o pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all LANG=it_IT.UTF-8 DOTNET_CLI_UI_LANGUAGE=en  # English test summaries, counted below
dotnet build Enterprise.sln -nologo -v q || exit 1
log=$(mktemp)
status=0
for p in tests/*/*.csproj; do
  out=$(dotnet test "$p" --no-build -nologo 2>&1) || status=1
  echo "$out" | tee -a "$log"
  grep -q "Total:" <<<"$out" || { echo "$p: no test ran (is it in Enterprise.sln?)"; status=1; }
done
awk '/Passed!|Failed!/ { for (i = 1; i <= NF; i++) { if ($i == "Failed:") f += $(i+1); if ($i == "Passed:") p += $(i+1) } }
     END { printf "%d passed, %d failed\n", p, f }' "$log" | tr -d ','
rm -f "$log"
exit $status
