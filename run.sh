#!/usr/bin/env bash
# Starts the app as on a phone: the servers' stand-in (stubs/Servers) in the background, then the phone
# stand-in (stubs/Device) running the app, reading commands from the terminal or from the file given.
set -e
cd "$(dirname "$0")"
dotnet build stubs/Servers/Servers.csproj -nologo -v q > /dev/null
dotnet build stubs/Device/Device.csproj -nologo -v q > /dev/null
work=$(mktemp -d)
export CERT_PATH="$work/servers.pem"
dotnet stubs/Servers/bin/Debug/net10.0/Servers.dll > "$work/servers.log" 2>&1 &
servers=$!
trap 'kill $servers 2>/dev/null; echo "servers log: $work/servers.log"' EXIT
for _ in $(seq 150); do grep -q '^listening' "$work/servers.log" && break; sleep 0.2; done
export SSL_CERT_FILE="$CERT_PATH"
export PHONE_DIR="$work/phone"
dotnet stubs/Device/bin/Debug/net10.0/Device.dll < "${1:-/dev/stdin}"
