#!/bin/bash
# Starts PolyDist, the Terminal or the library's example against the sensor stand-in (SensorSim).
# Usage: stubs/start.sh polydist|terminal|example [MODULE ...] [-- PROGRAM ARGUMENTS]
#   MODULE is SensorSim's ID=VALUE, ID=Ennn or -u; default two modules (1 and 2 for PolyDist and
#   the example, 0 and 1 for the Terminal, whose ID field starts at 0).
# It builds what the stand-ins need, serves SensorSim on a pty linked as COM1 in the run folder
# stubs/run/NAME, runs the program there under mono with MONO_IOMAP=all and the LD_PRELOAD
# library, and ends the stand-in when the program ends. For the example, SensorSim also listens
# on 127.0.0.1:4001, which serves the TCP socket and, through the IPSerial stand-in driver
# (IPSERIAL_BASE_PORT 4000 + port 1), the network serial server.
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
NAME=$1; shift
case $NAME in
    polydist) EXE=$ROOT/PolyDist/bin/Debug/net48/PolyDist.exe; DEFAULT="1=1000.0 2=1002.5" ;;
    terminal) EXE=$ROOT/DLSUtility/bin/Debug/net48/DLSUtility.exe; DEFAULT="0=1234.5 1=2000.0" ;;
    example) EXE=$ROOT/Serial_IF/example/bin/Debug/net48/SerialIFExample.exe; DEFAULT="1=1000.0 2=1002.5" ;;
    *) echo "usage: $0 polydist|terminal|example [MODULE ...] [-- PROGRAM ARGUMENTS]"; exit 2 ;;
esac
MODULES=""
while [ $# -gt 0 ] && [ "$1" != "--" ]; do MODULES="$MODULES $1"; shift; done
[ "$1" = "--" ] && shift
[ -n "$MODULES" ] || MODULES=" $DEFAULT"
sh "$ROOT/stubs/native/build.sh"
dotnet build "$ROOT/DistanceLaser.sln" -v q -nologo >/dev/null
RUN=$ROOT/stubs/run/$NAME
mkdir -p "$RUN"
cd "$RUN"
rm -f COM1
SIM_CMD="mono $ROOT/stubs/SensorSim/bin/Debug/net48/SensorSim.exe$MODULES"
socat PTY,link=COM1,raw,echo=0 EXEC:"$SIM_CMD" &
SIM=$!
if [ "$NAME" = example ]; then
    socat TCP-LISTEN:4001,bind=127.0.0.1,reuseaddr,fork EXEC:"$SIM_CMD" &
    SIM="$SIM $!"
    set -- 1 127.0.0.1 4001 1
fi
trap 'kill $SIM 2>/dev/null' EXIT
while [ ! -e COM1 ]; do sleep 0.1; done
# Holding the pty open keeps socat running while the program closes and reopens the port.
exec 3<>COM1
MONO_IOMAP=all LD_PRELOAD=$ROOT/stubs/native/bin/libptyioctl.so LD_LIBRARY_PATH=$ROOT/stubs/native/bin \
    IPSERIAL_BASE_PORT=4000 mono "$EXE" "$@"
