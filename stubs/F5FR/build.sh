#!/bin/sh
# Builds the native stand-ins (card middleware, its reader list and kernel32) beside their sources; run by .ci/run.
set -e
cd "$(dirname "$0")"
[ -f card.der ] || openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=F5FR stand-in card" \
    -keyout /dev/null -outform DER -out card.der 2>/dev/null
{ echo 'static const unsigned char card_der[] = {'; od -An -v -tx1 card.der | sed 's/\([0-9a-f][0-9a-f]\)/0x\1,/g'; echo '};'; } > card_der.h
for lib in f5frsicb f5frpicb f5frkjnh f5frwinscard; do
    gcc -shared -fPIC -O2 -Wall -o "lib$(echo $lib | tr a-z A-Z).so" "$lib.c" -lpthread
done
gcc -shared -fPIC -O2 -Wall -o ../Kernel32/libkernel32.so ../Kernel32/kernel32.c
