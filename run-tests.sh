#!/usr/bin/env bash
# Builds the solution and runs its tests against a throwaway MariaDB of its own on loopback,
# loaded with stubs/practice.sql. The port comes from NOAH_TEST_DB_PORT (default 3307).
set -u
cd "$(dirname "$0")"
port="${NOAH_TEST_DB_PORT:-3307}"
tmp="$(mktemp -d)"
trap 'kill "$server" 2>/dev/null; wait "$server" 2>/dev/null; rm -rf "$tmp"' EXIT

mariadb-install-db --user=root --datadir="$tmp/data" --auth-root-authentication-method=normal >"$tmp/install.log" 2>&1 \
    || { cat "$tmp/install.log"; exit 1; }
mariadbd --no-defaults --user=root --datadir="$tmp/data" --socket="$tmp/mariadb.sock" \
    --bind-address=127.0.0.1 --port="$port" >"$tmp/server.log" 2>&1 &
server=$!
for _ in $(seq 60); do
    mariadb-admin --socket="$tmp/mariadb.sock" -uroot ping >/dev/null 2>&1 && break
    sleep 1
done
mariadb --socket="$tmp/mariadb.sock" -uroot -e "CREATE DATABASE noah" \
    && mariadb --socket="$tmp/mariadb.sock" -uroot noah <stubs/practice.sql \
    || { cat "$tmp/server.log"; exit 1; }

export NOAH_TEST_CONNECTION="Server=127.0.0.1;Port=$port;User ID=root;Database=noah"
dotnet test
