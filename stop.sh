#!/bin/bash
# Stops the nginx and fastcgi-mono-server4 that start.sh started. Usage: ./stop.sh [http port]
run=/tmp/member-site-${1:-8080}
[ -f "$run/nginx.pid" ] && kill "$(cat "$run/nginx.pid")"
[ -f "$run/mono.pid" ] && kill "$(cat "$run/mono.pid")"
rm -rf "$run"
