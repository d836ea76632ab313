#!/usr/bin/env bash
# Builds the LD_PRELOAD library of the PGA309 stand-in into stubs/pga309/bin/.
set -e
cd "$(dirname "$0")"
mkdir -p bin
gcc -shared -fPIC -O2 -o bin/ptyioctl.so ptyioctl.c -ldl
