#!/bin/bash
# Stand-in for the serial line to the instrument. A pseudo-terminal from socat stands in for the
# port (see instrument.sh, or make a pair: socat PTY,link=A,raw,echo=0 PTY,link=B,raw,echo=0).
# This script builds ptyshim.c, which lets Mono's SerialPort set DTR and RTS on a pseudo-terminal,
# and runs the given command with it preloaded.
# Usage: stubs/serial-line.sh COMMAND [ARGS...]
set -e
here=$(cd "$(dirname "$0")" && pwd)
gcc -shared -fPIC -O2 -o "$here/ptyshim.so" "$here/ptyshim.c" -ldl
LD_PRELOAD="$here/ptyshim.so${LD_PRELOAD:+:$LD_PRELOAD}" exec "$@"
