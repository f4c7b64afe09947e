#!/usr/bin/env bash
# Builds everything and runs the tests under Mono and Xvfb; ends with "N passed, N failed".
set -eo pipefail
cd "$(dirname "$0")/.."
dotnet build ChargerDataAnalysis.slnx -c Release -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')
out=tests/bin/Release/net48
# The runner sits beside the tests so that Application.StartupPath is the folder that holds Support.
cp "$packages"/xunit.runner.console/2.9.3/tools/net48/* "$out"/
result=$(mktemp)
status=0
MONO_IOMAP=all timeout 1200 xvfb-run -a mono "$out/xunit.console.exe" "$out/ChargerDataAnalysis.Tests.dll" \
  -noshadow -noappdomain -parallel none -xml "$result" || status=$?
python3 - "$result" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print(f"{a.get('passed')} passed, {a.get('failed')} failed")
PY
exit $status
