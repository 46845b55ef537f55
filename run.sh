#!/bin/sh
# Starts the game server stand-in, waits for its ready line, runs the console player (arguments go
# to the player, e.g. --prefs FILE), and stops the server when the player ends.
cd "$(dirname "$0")"
dotnet build stubs/GameServer -v q -nologo >/dev/null && dotnet build player -v q -nologo >/dev/null || exit 1
log=$(mktemp)
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll >"$log" 2>&1 &
server=$!
trap 'kill $server; rm -f "$log"' EXIT
until grep -q "listening" "$log"; do kill -0 $server 2>/dev/null || { cat "$log"; exit 1; }; sleep 0.1; done
dotnet player/bin/Debug/net10.0/Player.dll "$@"
