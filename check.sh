#!/usr/bin/env bash
# Builds the whole solution and runs the tests under Xvfb (needs the packages of README's setup step).
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Scada.slnx -v q -nologo || exit 1
out=tests/bin/Debug/net48
nuget=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
# The runner is started from the test folder, so Application.StartupPath finds the programs' data files.
cp -n "$nuget/xunit.runner.console/2.9.3/tools/net48/"* "$out/"
rm -f results.xml
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$out/xunit.console.exe" "$out/Tests.dll" -parallel none -noshadow -xml results.xml "$@"
rc=$?
read -r passed failed < <(grep -o '<assembly [^>]*>' results.xml 2>/dev/null \
  | awk '{match($0,/ passed="[0-9]+"/); p+=substr($0,RSTART+9,RLENGTH-10); match($0,/ failed="[0-9]+"/); f+=substr($0,RSTART+9,RLENGTH-10)} END{print p+0, f+0}')
echo "${passed:-0} passed, ${failed:-0} failed"
exit $rc
