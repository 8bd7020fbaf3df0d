#!/usr/bin/env bash
# Starts the serial reader stand-in: builds ptymodem.so, links a pty pair with socat and serves
# one end with reader.py from $GUARDTOUR_SERIAL_READER. The program opens $GUARDTOUR_SERIAL_PORT
# as its COM port, run with LD_PRELOAD=<that port's folder>/ptymodem.so. TERM/INT stop both ends.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=${GUARDTOUR_SERIAL_PORT:-/tmp/gt-serial/COM1}
dir=$(dirname "$port")
mkdir -p "$dir"
gcc -shared -fPIC -o "$dir/ptymodem.so" "$here/ptymodem.c" -ldl
rm -f "$port" "$port.reader"
socat pty,link="$port",raw,echo=0 pty,link="$port.reader",raw,echo=0 & s=$!
until [ -e "$port.reader" ]; do sleep 0.1; done
python3 "$here/reader.py" "$port.reader" & p=$!
trap 'kill $s $p 2>/dev/null' EXIT
trap exit INT TERM
wait -n
