#!/bin/bash
# Builds the site, makes its database from schema.sql and sample.sql when missing, and starts
# fastcgi-mono-server4 and nginx on 127.0.0.1. Usage: ./start.sh [site folder] [http port] [fastcgi port]
# (defaults: src 8080 9000). The site folder may be a copy of src/; stop with ./stop.sh [http port].
set -e
cd "$(dirname "$0")"
site=$(realpath "${1:-src}")
port=${2:-8080}
fcgi=${3:-9000}
run=/tmp/member-site-$port
dotnet build src/MemberApp.csproj -nologo -v q
[ "$site" = "$(realpath src)" ] || { mkdir -p "$site/bin"; cp src/bin/* "$site/bin/"; }
[ -f "$site/App_Data/money.db" ] || cat src/App_Data/schema.sql src/App_Data/sample.sql | sqlite3 "$site/App_Data/money.db"
mkdir -p "$run"
sed -e "s#SITE_DIR#$site#; s#HTTP_PORT#$port#; s#FASTCGI_PORT#$fcgi#" nginx.conf > "$run/nginx.conf"
nohup fastcgi-mono-server4 /applications=/:"$site"/ /socket=tcp:127.0.0.1:"$fcgi" > "$run/mono.log" 2>&1 &
echo $! > "$run/mono.pid"
nginx -p "$run/" -c "$run/nginx.conf"
for i in $(seq 60); do
    curl -sf -o /dev/null "http://127.0.0.1:$port/Login.aspx" && { echo "site on http://127.0.0.1:$port/Login.aspx"; exit 0; }
    sleep 1
done
echo "the site did not answer; see $run/mono.log" >&2
exit 1
