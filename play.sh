#!/usr/bin/env bash
# Builds the game and its stand-ins, starts the web server stand-in on 127.0.0.1, and runs the
# player with http_proxy pointing at it; the server stops when the player ends.
# Usage: bash play.sh [DATA_FOLDER] [--offline]   (commands are read from standard input)
set -e
cd "$(dirname "$0")"
dotnet build Game.slnx -nologo -v q -clp:ErrorsOnly >&2
log=$(mktemp)
mono stubs/Server/bin/Debug/net48/Server.exe 0 > "$log" &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
for i in $(seq 100); do
	port=$(grep -o '127.0.0.1:[0-9]*' "$log" | cut -d: -f2) && [ -n "$port" ] && break
	sleep 0.1
done
if [ -z "$port" ]; then
	echo "play.sh: the server stand-in gave no port:" >&2
	cat "$log" >&2
	exit 1
fi
http_proxy=http://127.0.0.1:$port mono stubs/Player/bin/Debug/net48/Player.exe "$@"
