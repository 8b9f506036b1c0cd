#!/usr/bin/env bash
# Builds everything and runs the tests under Mono (and Xvfb, for the window the agents take),
# against the MariaDB stand-in (stubs/mariadb/inicia.sh starts it).
set -e
cd "$(dirname "$0")"
dotnet build -nologo -v q MonitorXentry.sln
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
xvfb-run -a mono "$runner" tests/MonitorXentry.Tests/bin/Debug/net48/MonitorXentry.Tests.dll -parallel none
