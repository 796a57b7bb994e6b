#!/usr/bin/env bash
# Starts the game on the stand-ins: builds the player host and the web stand-in, starts the web stand-in
# on 127.0.0.1 in the background, runs the player with http_proxy pointing at it, then stops the server.
# Usage: bash stubs/Player/start.sh [scene (BoxingTitle)] [frames (600)]
set -e
cd "$(dirname "$0")/../.."
PORT="${PORT:-8089}"
dotnet build -nologo -v q stubs/Server
dotnet build -nologo -v q stubs/Player
export UNITY_PERSISTENT_DATA_PATH="${UNITY_PERSISTENT_DATA_PATH:-$PWD/.run-data}"
mono stubs/Server/bin/Debug/net48/Server.exe "$PORT" > >(sed -u 's/^/[server] /') &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null && break; sleep 0.2; done
http_proxy="http://127.0.0.1:$PORT" mono --debug stubs/Player/bin/Debug/net48/Player.exe "$@"
