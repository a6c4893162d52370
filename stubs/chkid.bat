#!/bin/sh
# Stand-in for the controller's chkid.bat on machines without Windows: runs the firmware-ID tool
# that sits beside this script and writes its output to fwid.log in the working folder.
exec "$(dirname "$0")/GetFirmwareId.exe" > fwid.log
