#!/usr/bin/env bash
# Builds the solution and the stand-in's LD_PRELOAD library, then runs every test under Mono and Xvfb.
set -e
cd "$(dirname "$0")/.."
dotnet build CorrectZeroPGAI.slnx -nologo -v q
bash stubs/pga309/build.sh
out=tests/CorrectZeroPGAI.Tests/bin/Debug/net48
set +e
LD_PRELOAD="$PWD/stubs/pga309/bin/ptyioctl.so" xvfb-run -a mono \
  ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
  "$out/CorrectZeroPGAI.Tests.dll" -noshadow -xml "$out/results.xml"
rc=$?
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
print(f"{a.get('passed')} passed, {a.get('failed')} failed")
PY
exit $rc
