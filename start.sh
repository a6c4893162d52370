#!/bin/sh
# Builds the program and starts it from its output folder with the stand-ins of stubs/.
# Uses the X display in DISPLAY, or a new Xvfb with two screens of different sizes.
# PCT_PANELS picks another stand-in panel file (e.g. panels-one.txt for one panel).
set -e
cd "$(dirname "$0")"
export ALSA_CONFIG_PATH="/usr/share/alsa/alsa.conf:$PWD/stubs/asound.conf"
make -s -C stubs
dotnet build -v q -nologo MTScratchpadWMTouch/MTScratchpadWMTouch.csproj
OUT=MTScratchpadWMTouch/bin/Debug/net48
make -s -C stubs install DEST="$PWD/$OUT" >/dev/null
cd "$OUT"
export LD_LIBRARY_PATH="$PWD${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" MONO_IOMAP=all
if [ -z "$DISPLAY" ]; then
  exec xvfb-run -a -s "-screen 0 1920x1080x24 -screen 1 1280x1024x24 +xinerama" mono MTScratchpadWMTouch.exe
fi
exec mono MTScratchpadWMTouch.exe
