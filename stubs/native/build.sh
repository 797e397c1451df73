#!/bin/sh
# Builds the native stand-ins into stubs/native/bin: libptyioctl.so (LD_PRELOAD for ptys) and
# libIPSerial.so (the network serial driver for DllImport("IPSerial.dll")).
set -e
cd "$(dirname "$0")"
mkdir -p bin
gcc -shared -fPIC -O2 -o bin/libptyioctl.so ptyioctl.c -ldl
gcc -shared -fPIC -O2 -o bin/libIPSerial.so ipserial.c
