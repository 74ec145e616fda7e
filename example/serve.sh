#!/bin/bash
# Builds the library into example/bin and serves the example at http://127.0.0.1:8080/ with
# fastcgi-mono-server4 behind nginx, until it is stopped with Ctrl+C.
set -euo pipefail
cd "$(dirname "$0")"
site=$(pwd)

if ! command -v fastcgi-mono-server4 >/dev/null || ! command -v nginx >/dev/null; then
    apt-get update -q
    apt-get install -y -q mono-devel mono-fastcgi-server4 nginx-light
fi

dotnet build ../src/RadPanelbar.csproj -o bin

run=$(mktemp -d)
sed "s|SITE|$site|" nginx.conf > "$run/nginx.conf"
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9000 &
nginx -c "$run/nginx.conf" -p "$run" &
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
echo "Serving the example at http://127.0.0.1:8080/ (Ctrl+C stops it)"
wait
