#!/usr/bin/env bash
# Makes the role isep (password isep, may create databases) and the database isep with the host's
# stand-in tables and the project's schema. Run as root or as the postgres user.
set -euo pipefail
export PGOPTIONS=--client-min-messages=warning
cd "$(dirname "$0")/.."
as_postgres() { if [ "$(id -un)" = postgres ]; then "$@"; else su postgres -c "$(printf '%q ' "$@")"; fi; }

as_postgres psql -v ON_ERROR_STOP=1 -qc "DROP DATABASE IF EXISTS isep"
as_postgres psql -v ON_ERROR_STOP=1 -qc "DROP DATABASE IF EXISTS isep_test"
as_postgres psql -v ON_ERROR_STOP=1 -qc "DROP ROLE IF EXISTS isep"
as_postgres psql -v ON_ERROR_STOP=1 -qc "CREATE ROLE isep LOGIN CREATEDB PASSWORD 'isep'"
as_postgres psql -v ON_ERROR_STOP=1 -qc "CREATE DATABASE isep OWNER isep"
PGPASSWORD=isep psql -h localhost -U isep -d isep -v ON_ERROR_STOP=1 -q -f stubs/host_schema.sql -f src/isep_schema.sql
