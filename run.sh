#!/usr/bin/env bash
# Starts the app on the device stand-in (stubs/Host) against the server stand-in (stubs/Server).
# Commands come on stdin, e.g.  echo -e "screen\nquit" | ./run.sh
# GEM2GO_DEVICE_DIR keeps the device's data (settings, database, cache) between runs; unset, each run
# starts on a fresh device. The server's request log goes to server.log in the device folder.
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
host_dll="$root/stubs/Host/bin/Debug/net10.0/Gem2Go.Host.dll"
server_dll="$root/stubs/Server/bin/Debug/net10.0/Gem2Go.Server.dll"

# builds a project when its program is missing or older than a source file
build() {
  local project="$1" dll="$2"
  if [ ! -f "$dll" ] || [ -n "$(find "$root" -path '*/bin' -prune -o -path '*/obj' -prune -o \( -name '*.cs' -o -name '*.csproj' -o -name '*.xaml' -o -name '*.resx' -o -name '*.json' \) -newer "$dll" -print -quit)" ]; then
    if ! dotnet build "$project" -nologo -v q > /tmp/gem2go-build.$$.log 2>&1; then
      cat /tmp/gem2go-build.$$.log >&2
      rm -f /tmp/gem2go-build.$$.log
      exit 1
    fi
    rm -f /tmp/gem2go-build.$$.log
  fi
}
build "$root/stubs/Server/Gem2Go.Server.csproj" "$server_dll"
build "$root/stubs/Host/Gem2Go.Host.csproj" "$host_dll"

if [ -z "${GEM2GO_DEVICE_DIR:-}" ]; then
  GEM2GO_DEVICE_DIR="$(mktemp -d /tmp/gem2go-device.XXXXXX)"
fi
export GEM2GO_DEVICE_DIR
mkdir -p "$GEM2GO_DEVICE_DIR"

port="$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')"
dotnet "$server_dll" --urls "http://127.0.0.1:$port" >> "$GEM2GO_DEVICE_DIR/server.log" 2>&1 &
server=$!
trap 'kill "$server" 2>/dev/null || true; wait "$server" 2>/dev/null || true' EXIT

# the server is up when its port takes a connection
for _ in $(seq 1 200); do
  if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then break; fi
  if ! kill -0 "$server" 2>/dev/null; then cat "$GEM2GO_DEVICE_DIR/server.log" >&2; exit 1; fi
  sleep 0.05
done

export GEM2GO_SERVER="http://127.0.0.1:$port/"
dotnet "$host_dll"
