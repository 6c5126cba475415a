#!/usr/bin/env bash
# Builds every project of Enterprise.sln and runs all tests.
# 001_MileZa's tests need a PostgreSQL server: it is installed where missing and a throw-away
# cluster is started on this machine (127.0.0.1) for the run; its connection string goes to the
# tests in MILEZA_TEST_PG.
set -euo pipefail
cd "$(dirname "$0")"
# PostgreSQL for 001's tests; GTK 3, which OpenCV's native library for 008's tests links.
if ! ls /usr/lib/postgresql/*/bin/initdb >/dev/null 2>&1 || ! ldconfig -p | grep libgtk-3.so.0 >/dev/null; then
  apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q postgresql postgresql-client libgtk-3-0
fi
PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
PGDATA=$(mktemp -d /tmp/enterprise-pg.XXXXXX)
PORT=${MILEZA_TEST_PORT:-54329}
as_pg() { if [ "$(id -u)" = 0 ]; then su postgres -s /bin/bash -c "$*"; else bash -c "$*"; fi; }
[ "$(id -u)" = 0 ] && chown postgres "$PGDATA"
trap 'as_pg "\"$PGBIN/pg_ctl\" -D \"$PGDATA\" -m fast stop" >/dev/null 2>&1; rm -rf "$PGDATA"' EXIT
as_pg "'$PGBIN/initdb' -D '$PGDATA' -U postgres --auth=trust -E UTF8 --locale=C.UTF-8" >/dev/null
as_pg "'$PGBIN/pg_ctl' -D '$PGDATA' -o \"-p $PORT -k '$PGDATA' -c listen_addresses=127.0.0.1\" -l '$PGDATA/log' -w start" >/dev/null
export MILEZA_TEST_PG="Host=127.0.0.1;Port=$PORT;Username=postgres;Password=postgres"
export PATH="$PGBIN:$PATH"
dotnet build Enterprise.sln
dotnet test Enterprise.sln --no-build
