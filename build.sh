#!/bin/bash
# Builds both programs, the stand-ins and the tests into bin/, then runs the tests under Mono.
set -e
cd "$(dirname "$0")"
mkdir -p bin
gcc -shared -fPIC -O2 -Wl,-soname,libkernel32.so -o bin/libkernel32.so stubs/native/kernel32.c -ldl
gcc -shared -fPIC -O2 -o bin/libInvoke.so stubs/native/invoke.c -Lbin -lkernel32 -Wl,-rpath,'$ORIGIN'
dotnet build tests/Tests.csproj -nologo -v q
cd bin
MONO_IOMAP=all xvfb-run -a mono xunit.console.exe Tests.dll -noshadow -parallel none "$@"
