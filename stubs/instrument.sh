#!/bin/bash
# Stand-in for the instrument, a device that is not here. It answers each line it receives, ended
# by CR LF, with "ECHO " and that line, ended by CR LF.
# Usage: stubs/instrument.sh serial PATH   on a new pseudo-terminal at PATH (the serial line)
#        stubs/instrument.sh tcp PORT      on TCP port PORT of 127.0.0.1
case "$1" in
    serial) exec socat PTY,link="$2",raw,echo=0 EXEC:"$0 answer" ;;
    tcp) exec socat TCP-LISTEN:"$2",bind=127.0.0.1,reuseaddr,fork EXEC:"$0 answer" ;;
    answer) while IFS= read -r line; do printf 'ECHO %s\r\n' "${line%$'\r'}"; done ;;
    *) echo "usage: $0 serial PATH | tcp PORT" >&2; exit 2 ;;
esac
