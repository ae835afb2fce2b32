#!/bin/bash
# Builds both programs, the stand-ins and the tests into bin/, then runs the tests under Mono.
set -e
cd "$(dirname "$0")"
mkdir -p bin
gcc -shared -fPIC -O2 -Wl,-soname,libkernel32.so -o bin/libkernel32.so stubs/native/kernel32.c -ldl
# InvokeFunc passes its stack arguments on: it must not reuse its caller's stack as a tail call.
gcc -shared -fPIC -O2 -fno-optimize-sibling-calls -o bin/libInvoke.so stubs/native/invoke.c -Lbin -lkernel32 -Wl,-rpath,'$ORIGIN'
gcc -shared -fPIC -O2 -o bin/libolup32.so stubs/native/engine.c -lm
gcc -shared -fPIC -O2 -DCLASSIFIER -o bin/liboluc32.so stubs/native/engine.c -lm
gcc -shared -fPIC -O2 -o bin/libSerialKeyInfo.so stubs/native/serialkeyinfo.c
gcc -shared -fPIC -O2 -o bin/libinstall.so stubs/native/install.c
gcc -shared -fPIC -O2 -o bin/libuser32.so stubs/native/user32.c
dotnet build tests/Tests.csproj -nologo -v q
cd bin
# The tests keep their registry and home (where Mono keeps the file dialogs' last folders) in
# folders of their own, and use the browser stand-in.
export MONO_REGISTRY_PATH=$(mktemp -d) HOME=$(mktemp -d) BROWSER_LOG=$(mktemp) PATH="$PWD/../stubs/browser:$PATH"
# A window manager (openbox) minimises and restores windows as on a desktop.
MONO_IOMAP=all xvfb-run -a sh -c 'openbox > /dev/null 2>&1 & sleep 1; exec mono xunit.console.exe Tests.dll -noshadow -parallel none "$@"' sh "$@"
