#!/bin/bash
# Device stand-in: joins the program to the stand-in device over a pseudo serial line.
# socat makes the line; the program's end is /dev/ttyUSB0 (PORT), where Mono lists serial ports.
# Usage: bash stubs/device/run.sh [measurement mode 0-5] [device seconds per second]
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
PORT=${PORT:-/dev/ttyUSB0}
OUT=${TMPDIR:-/tmp}/frd500_device
mkdir -p "$OUT"

cc -shared -fPIC -o "$OUT/ttyshim.so" "$HERE/ttyshim.c" -ldl
mcs -out:"$OUT/device.exe" "$HERE/cDevice.cs"
dotnet build "$HERE/../../src/FRD500_PC" -o "$OUT/app" > "$OUT/build.log" || { cat "$OUT/build.log"; exit 1; }

socat pty,raw,echo=0,link="$PORT" pty,raw,echo=0,link="$OUT/device.tty" &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
sleep 1
mono "$OUT/device.exe" "$OUT/device.tty" "${1:-0}" "${2:-60}" &
LD_PRELOAD="$OUT/ttyshim.so" MONO_THREADS_SUSPEND=preemptive mono "$OUT/app/FRD500_PC.exe"
