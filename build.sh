#!/bin/bash
# Builds every project git tracks into out/ and runs every out/*.Tests.dll under Mono.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
mapfile -t projects < <(git ls-files '*.csproj')
for p in "${projects[@]}"; do
  dotnet build -nologo -v q "$p"
done
packages=$(dotnet nuget locals global-packages -l | sed -n 's/^global-packages: //p')
# The runner runs from out/, beside the admin program, so that the program's start-up folder (where
# its help page lies) is out/ in the tests too.
cp "${packages:-$HOME/.nuget/packages/}"/xunit.runner.console/2.9.3/tools/net472/xunit.{console.exe*,runner.*.dll} out/
runner=out/xunit.console.exe
count() { echo "$line" | grep -o " $1=\"[0-9]*\"" | grep -o '[0-9]*' || echo 0; }
# Tests write the registry (the API port among others): they get a registry of their own.
export MONO_REGISTRY_PATH="$(mktemp -d)"
passed=0 failed=0 skipped=0 status=0
for t in out/*.Tests.dll; do
  [ -e "$t" ] || continue
  xml="${t%.dll}.results.xml"
  rm -f "$xml"
  mono "$runner" "$t" -noshadow -parallel none -xml "$xml" || status=1
  [ -e "$xml" ] || { status=1; continue; }
  line=$(grep -o '<assembly [^>]*>' "$xml")
  passed=$((passed + $(count passed)))
  failed=$((failed + $(count failed) + $(count errors)))
  skipped=$((skipped + $(count skipped)))
done
echo "$passed passed, $failed failed, $skipped skipped"
exit $status
