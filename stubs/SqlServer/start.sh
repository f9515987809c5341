#!/bin/bash
# Starts PostgreSQL and the SQL Server stand-in (127.0.0.1:1433) over a fresh database briberix, then loads Database/.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
run="$here/../../.run"
mkdir -p "$run"
dll="$here/bin/Release/net10.0/SqlServer.dll"
export PGOPTIONS="-c client_min_messages=warning"
pg_lsclusters -h | grep -q '^15 \+main .*online' || pg_ctlcluster 15 main start
sql() { runuser -u postgres -- psql -qAtX -v ON_ERROR_STOP=1 -c "$1" >/dev/null; }

pid=$(cat "$run/sqlserver.pid" 2>/dev/null || true)
if [ -n "$pid" ] && grep -q SqlServer.dll "/proc/$pid/cmdline" 2>/dev/null; then
    kill "$pid"
    for i in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
fi

sql "DO \$\$BEGIN IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'briberix') THEN CREATE ROLE briberix; END IF; END\$\$"
sql "ALTER ROLE briberix LOGIN SUPERUSER PASSWORD 'briberix'"
sql "DROP DATABASE IF EXISTS briberix WITH (FORCE)"
sql "CREATE DATABASE briberix OWNER briberix"

if [ ! -f "$dll" ] || [ -n "$(find "$here" -maxdepth 1 -newer "$dll" \( -name '*.cs' -o -name '*.csproj' -o -name prelude.sql \))" ]; then
    out=$(dotnet build "$here/SqlServer.csproj" -c Release -nologo 2>&1) || { echo "$out" >&2; exit 1; }
    touch "$dll"
fi

nohup dotnet "$dll" < /dev/null > "$run/sqlserver.log" 2>&1 &
echo $! > "$run/sqlserver.pid"
for i in $(seq 100); do
    (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null && break
    kill -0 "$(cat "$run/sqlserver.pid")" 2>/dev/null || { cat "$run/sqlserver.log" >&2; exit 1; }
    sleep 0.2
done
(exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null || { echo "SQL Server stand-in does not listen on 1433" >&2; exit 1; }

dotnet "$dll" --load "$here/../../Database/schema.sql" "$here/../../Database/sample.sql"
