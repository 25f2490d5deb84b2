#!/usr/bin/env bash
# Builds the library, starts PostgreSQL (installed from Debian's packages where missing), creates the
# vmgold database, loads src/VMGold.sql into it and runs the tests. Run as root: bash test.sh
set -euo pipefail
cd "$(dirname "$0")"

if ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
    apt-get update
    apt-get install -y postgresql
fi
version=$(ls /usr/lib/postgresql | sort -V | tail -n 1)
pg_lsclusters -h | grep -q "^$version main" || pg_createcluster "$version" main
pg_lsclusters -h | grep -q "^$version main .* online" || pg_ctlcluster "$version" main start
port=$(pg_lsclusters -h | awk -v v="$version" '$1 == v && $2 == "main" { print $3 }')

as_postgres() { runuser -u postgres -- "$@"; }
as_postgres psql -p "$port" -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'vmgold'" | grep -q 1 \
    || as_postgres psql -p "$port" -c "CREATE ROLE vmgold LOGIN PASSWORD 'vmgold'"
as_postgres dropdb -p "$port" --if-exists vmgold
as_postgres createdb -p "$port" -O vmgold vmgold
PGPASSWORD=vmgold psql -q -h localhost -p "$port" -U vmgold -d vmgold -v ON_ERROR_STOP=1 -f src/VMGold.sql

export VMGOLD_CONNECTION="Host=localhost;Port=$port;Database=vmgold;Username=vmgold;Password=vmgold"
dotnet test tests/Bralerio.Tests/Bralerio.Tests.csproj
