#!/usr/bin/env bash
# Stand-in for the cable and the device: a socat pty pair, the simulator on the device end,
# and TALVEBEX on the app end (linked as /dev/ttyUSB<n>, so it shows in the port list).
# Usage: stubs/run.sh MODEL   (MODEL = the form's class name: LTE443, WifiF1, LAN460NEW, ...)
#        stubs/run.sh MODEL data   (an AT device that starts in data mode: +++ first)
set -eu
here=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$here")
model=${1:?MODEL}
n=${TTY_NUMBER:-9}
[ -f "$here/modem_ioctl.so" ] || gcc -shared -fPIC -o "$here/modem_ioctl.so" "$here/modem_ioctl.c" -ldl
[ -f "$root/bin/Debug/net48/TALVEBEX.exe" ] || dotnet build "$root/TALVEBEX.csproj" -v q
socat pty,raw,echo=0,link=/dev/ttyUSB$n pty,raw,echo=0,link=/tmp/talvebex-device$n &
socat_pid=$!
trap 'kill $socat_pid $sim_pid 2>/dev/null' EXIT
while [ ! -e /tmp/talvebex-device$n ] || [ ! -e /dev/ttyUSB$n ]; do sleep 0.1; done
if [ "$model" = LTE443 ]; then mode="modbus"; else mode="at $model ${2:-}"; fi
python3 "$here/simulator.py" /tmp/talvebex-device$n $mode &
sim_pid=$!
LD_PRELOAD="$here/modem_ioctl.so" mono "$root/bin/Debug/net48/TALVEBEX.exe"
