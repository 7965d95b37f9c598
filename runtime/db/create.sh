#!/usr/bin/env bash
# Creates the Tara database on the local PostgreSQL server: the role and the database if missing, then
# stubs/Oracle.ManagedDataAccess/oracle_compat.sql, 10_schema.sql, 20_getconfig.sql and 30_seed.sql.
#
#   runtime/db/create.sh [--reset] [--host H] [--db NAME] [--role ROLE] [--password PW]
#                        [--admin-user NAME] [--admin-password PW]
#
# Defaults (or the environment): TARA_DB_HOST=127.0.0.1, TARA_DB_NAME=tara, TARA_DB_ROLE=tara,
# TARA_DB_PASSWORD=tara-pw (what Config.xml's Tara.RDB.ConnectString maps to), TARA_ADMIN_USER=admin and
# TARA_ADMIN_PASSWORD=admin for the system administrator's native sign-in.
# --reset drops the database and makes it again. Without it, a database that already holds the schema is
# left as it is. Role and database are made by the PostgreSQL superuser: as root through the postgres
# account, otherwise with psql as the current user (PGUSER and friends apply).
set -euo pipefail

here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
compat="$here/../../stubs/Oracle.ManagedDataAccess/oracle_compat.sql"

host="${TARA_DB_HOST:-127.0.0.1}"
db="${TARA_DB_NAME:-tara}"
role="${TARA_DB_ROLE:-tara}"
password="${TARA_DB_PASSWORD:-tara-pw}"
admin_user="${TARA_ADMIN_USER:-admin}"
admin_password="${TARA_ADMIN_PASSWORD:-admin}"
reset=0

while [ $# -gt 0 ]; do
    case "$1" in
        --reset) reset=1 ;;
        --host) host="$2"; shift ;;
        --db) db="$2"; shift ;;
        --role) role="$2"; shift ;;
        --password) password="$2"; shift ;;
        --admin-user) admin_user="$2"; shift ;;
        --admin-password) admin_password="$2"; shift ;;
        *) echo "create.sh: unknown argument $1" >&2; exit 2 ;;
    esac
    shift
done

# Oracle names are case-insensitive and the stand-in lowers them, so the role and database are lower case.
db="$(echo "$db" | tr '[:upper:]' '[:lower:]')"
role="$(echo "$role" | tr '[:upper:]' '[:lower:]')"

superuser_psql() {
    if [ "$(id -u)" = 0 ]; then
        (cd / && runuser -u postgres -- psql -X -v ON_ERROR_STOP=1 -q "$@")
    else
        psql -X -v ON_ERROR_STOP=1 -q "$@"
    fi
}

owner_psql() {
    PGPASSWORD="$password" psql -X -v ON_ERROR_STOP=1 -q -h "$host" -U "$role" -d "$db" "$@"
}

superuser_psql -d postgres -v role="$role" -v password="$password" <<'SQL'
SELECT format('CREATE ROLE %I LOGIN PASSWORD %L', :'role', :'password')
WHERE NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = :'role') \gexec
SELECT format('ALTER ROLE %I LOGIN PASSWORD %L', :'role', :'password') \gexec
SQL

if [ "$reset" = 1 ]; then
    superuser_psql -d postgres -v db="$db" <<'SQL'
SELECT format('DROP DATABASE IF EXISTS %I WITH (FORCE)', :'db') \gexec
SQL
fi

superuser_psql -d postgres -v db="$db" -v role="$role" <<'SQL'
SELECT format('CREATE DATABASE %I OWNER %I ENCODING %L TEMPLATE template0', :'db', :'role', 'UTF8')
WHERE NOT EXISTS (SELECT 1 FROM pg_database WHERE datname = :'db') \gexec
SQL

if [ "$(owner_psql -tA -c "SELECT to_regclass('public.t_schemainfo') IS NOT NULL")" = t ]; then
    echo "create.sh: database $db already holds the schema; --reset makes it again"
    exit 0
fi

# The administrator's password as NativeUser.Password stores it: an 8-character salt (6 random bytes in
# base64) followed by the SHA-256 of salt + password in UTF-16LE, each byte in hex without leading zeros
# (Common.Utils.CreatePasswordHash).
admin_hash="$(TARA_ADMIN_PASSWORD="$admin_password" python3 - <<'PY'
import base64, hashlib, os
salt = base64.b64encode(os.urandom(6)).decode()
digest = hashlib.sha256((salt + os.environ["TARA_ADMIN_PASSWORD"]).encode("utf-16-le")).digest()
print(salt + "".join(format(b, "x") for b in digest))
PY
)"

owner_psql -1 -f "$compat" -f "$here/10_schema.sql" -f "$here/20_getconfig.sql" \
    -v admin_username="$admin_user" -v admin_password_hash="$admin_hash" -f "$here/30_seed.sql"

echo "create.sh: database $db on $host made for role $role (administrator: $admin_user)"
