#!/usr/bin/env bash
# Starts what the tests and the example need, and is safe to run twice: installs PostgreSQL and
# xlsx2csv when missing, runs a PostgreSQL cluster as the postgres OS user on 127.0.0.1, loads db/
# into a fresh grocerystore database, then builds and starts the SQL Server stand-in in front of it.
# Settings: GROCERYSTORE_PG_PORT (PostgreSQL) and GROCERYSTORE_TDS_PORT (the stand-in).
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
pgport=${GROCERYSTORE_PG_PORT:-55432}
tdsport=${GROCERYSTORE_TDS_PORT:-14330}
if ! command -v xlsx2csv >/dev/null || ! ls /usr/lib/postgresql/*/bin/pg_ctl >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql xlsx2csv
fi
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
data=/var/lib/postgresql/grocerystore
if [ ! -s "$data/PG_VERSION" ]; then
    install -d -o postgres -g postgres "$data"
    su postgres -c "$bin/initdb -D $data -A trust -U postgres" >/dev/null
fi
if ! su postgres -c "$bin/pg_ctl -D $data status" >/dev/null 2>&1; then
    su postgres -c "$bin/pg_ctl -D $data -l $data/server.log -w -o '-p $pgport -k /tmp -c listen_addresses=127.0.0.1' start"
fi

pidfile=/tmp/grocerystore-standin.pid
pid=$(cat "$pidfile" 2>/dev/null || true)
if [ -n "$pid" ] && grep -q SqlServer.dll "/proc/$pid/cmdline" 2>/dev/null; then
    kill "$pid"
    while (echo >"/dev/tcp/127.0.0.1/$tdsport") 2>/dev/null; do sleep 0.2; done
fi
psql="psql -h 127.0.0.1 -p $pgport -U postgres -v ON_ERROR_STOP=1 -q"
$psql -d postgres -c "DROP DATABASE IF EXISTS grocerystore WITH (FORCE)" -c "CREATE DATABASE grocerystore"
for f in "$root"/db/*.sql; do
    $psql -d grocerystore -f "$f"
done

dotnet build "$root/stubs/SqlServer" -c Release -v q -nologo
GROCERYSTORE_PG="Host=127.0.0.1;Port=$pgport;Username=postgres;Database=grocerystore" \
    setsid nohup dotnet "$root/stubs/SqlServer/bin/Release/net10.0/SqlServer.dll" "$tdsport" \
    >/tmp/grocerystore-standin.log 2>&1 </dev/null &
echo $! >"$pidfile"
for _ in $(seq 100); do
    if (echo >"/dev/tcp/127.0.0.1/$tdsport") 2>/dev/null; then
        echo "SQL Server stand-in ready on 127.0.0.1:$tdsport"
        exit 0
    fi
    sleep 0.2
done
echo "the stand-in did not start; see /tmp/grocerystore-standin.log" >&2
exit 1
