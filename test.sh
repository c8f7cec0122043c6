#!/bin/sh
# Builds everything, then runs all tests under Mono, in a virtual X display (Xvfb).
set -e
cd "$(dirname "$0")"
sh build.sh
. ./env.sh
xvfb-run -a -s "-screen 0 1024x768x24" mono --debug tests/bin/Debug/net48/xunit.console.exe tests/bin/Debug/net48/Tests.dll -appdomains denied "$@"
