#!/usr/bin/env bash
# Builds every part and runs the tests under Mono with a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build TORNEVAN.slnx -c Release -nologo -v q
export MONO_IOMAP=all
timeout 1200 xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
	tests/bin/Release/net48/TORNEVAN.Tests.dll -noshadow
