#!/bin/sh
# Puts the REG IMPORT stand-in where Mono finds C:\Windows\Sysnative\cmd.exe from the program's
# folder $1 (its working directory): Mono checks that a file of that literal name is executable,
# then runs ./C:/Windows/Sysnative/cmd.exe. $2 is the build configuration of RegImport.exe.
set -e
d="$1/C:/Windows/Sysnative"
mkdir -p "$d"
cp "$(dirname "$0")/cmd.exe" "$d/cmd.exe"
chmod +x "$d/cmd.exe"
cp "$(dirname "$0")/bin/$2/net48/RegImport.exe" "$d/RegImport.exe"
ln -sf "C:/Windows/Sysnative/cmd.exe" "$1/C:\\Windows\\Sysnative\\cmd.exe"
