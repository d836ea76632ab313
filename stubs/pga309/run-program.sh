#!/usr/bin/env bash
# Starts CorrectZeroPGAI against the PGA309 stand-in: a copy of the sample image (or of the image
# named as the first argument) in bin/, comPort in CorrectZeroPGAI.exe.config pointed at the
# stand-in's pty, and the program under Mono with the LD_PRELOAD library.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
root="$here/../.."
dotnet build "$root/CorrectZeroPGAI/CorrectZeroPGAI.csproj" -nologo -v q
bash "$here/build.sh"
cp "${1:-$here/oblador15.bin}" "$here/bin/eeprom.bin"
python3 "$here/pga309.py" "$here/bin/eeprom.bin" --link "$here/bin/pga309" --temp 1000 > /dev/null &
stub=$!
trap 'kill $stub' EXIT
sleep 1
exe="$root/CorrectZeroPGAI/bin/Debug/net48"
sed -i "/name=\"comPort\"/,/<\/value>/ s#<value>.*</value>#<value>$here/bin/pga309</value>#" "$exe/CorrectZeroPGAI.exe.config"
run=""
[ -n "$DISPLAY" ] || run="xvfb-run -a"
cd "$exe"
LD_PRELOAD="$here/bin/ptyioctl.so" $run mono CorrectZeroPGAI.exe
