#!/bin/sh
# Builds everything: the native INI stand-in (stubs/kernel32) and, through All.slnx, ObneRex,
# LCManager, the example, the Data Links stand-in and the tests.
set -e
cd "$(dirname "$0")"
gcc -shared -fPIC -O2 -Wall -o stubs/kernel32/libkernel32.so stubs/kernel32/kernel32.c
dotnet build All.slnx -nologo -v quiet
