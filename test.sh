#!/bin/sh
# Builds the stand-ins, the program and its tests, and runs the tests under a new Xvfb with two
# screens of different sizes.
set -e
cd "$(dirname "$0")"
export ALSA_CONFIG_PATH="/usr/share/alsa/alsa.conf:$PWD/stubs/asound.conf"
make -s -C stubs
dotnet build -nologo -v q tests
make -s -C stubs install DEST="$PWD/tests/bin/Debug/net48" >/dev/null
LD_LIBRARY_PATH="$PWD/tests/bin/Debug/net48${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" xvfb-run -a -s "-screen 0 1920x1080x24 -screen 1 1280x1024x24 +xinerama" dotnet test tests --no-build
