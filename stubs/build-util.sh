#!/bin/bash
# Builds the program's util folder: sox.exe (a script over Debian's sox) and
# G729encoder.exe / G729decoder.exe (over libbcg729).
# Needs the Debian packages sox, libbcg729-dev, gcc.
# Usage: stubs/build-util.sh DIR   (DIR = the util folder beside IVR_Editor.exe)
set -e
if [ -z "$1" ]; then
	echo "usage: $0 UTIL_DIR" >&2
	exit 1
fi
here=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$1"
install -m 755 "$here/util/sox.exe" "$1/sox.exe"
gcc -O2 -o "$1/G729encoder.exe" "$here/g729/G729encoder.c" -lbcg729
gcc -O2 -o "$1/G729decoder.exe" "$here/g729/G729decoder.c" -lbcg729
