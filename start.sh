#!/bin/bash
# Builds the site, starts PostgreSQL and the SQL Server stand-in (loading Database/), then
# fastcgi-mono-server4 behind nginx on http://127.0.0.1:8080/.
set -e
cd "$(dirname "$0")"
mkdir -p .run
dotnet build BRIBERIX.sln -nologo -v q
bash stubs/SqlServer/start.sh
[ -f .run/nginx.pid ] && kill "$(cat .run/nginx.pid)" 2>/dev/null || true
[ -f .run/fastcgi.pid ] && kill "$(cat .run/fastcgi.pid)" 2>/dev/null || true
sleep 1
nohup fastcgi-mono-server4 /appconfigfile=host/briberix.webapp /socket=tcp:127.0.0.1:9000 > .run/fastcgi.log 2>&1 &
echo $! > .run/fastcgi.pid
nginx -p "$PWD/" -c host/nginx.conf
for i in $(seq 60); do
    curl -sf -o /dev/null http://127.0.0.1:8080/Login.aspx && break
    sleep 2
done
echo "site: http://127.0.0.1:8080/"
