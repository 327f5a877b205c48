#!/usr/bin/env bash
# Stand-in for the device and the app's servers: serves stubs/server (the recitations' audio files and
# version.json) on 127.0.0.1:8765, where appsettings.json's AudioBaseUrl and LastVersionCheckUrl point,
# and runs the app on the platform host stand-in until Ctrl+C; the server stops with it.
# QURAN_URL (default http://127.0.0.1:5180) is the address the BlazorWebView is shown on;
# QURAN_APPDATA (default ~/.local/share/QuranMauiApp) the app's data and cache folders.
set -euo pipefail
cd "$(dirname "$0")/.."
export QURAN_URL="${QURAN_URL:-http://127.0.0.1:5180}"
python3 -m http.server --bind 127.0.0.1 8765 --directory stubs/server > /dev/null 2>&1 &
server=$!
dotnet run --project stubs/QuranMauiApp.Host &
host=$!
trap 'kill -TERM $host 2>/dev/null || true' INT TERM
echo "Open $QURAN_URL/ in a browser once the app has started (Ctrl+C stops it)."
wait $host || wait $host || true
kill $server 2>/dev/null || true
