#!/usr/bin/env bash
# Starts a throwaway OpenLDAP server (Debian slapd) for the LDAP connector: a config of its own in a
# temp folder, the seed.ldif beside this script loaded with slapadd, listening on ldap://127.0.0.1:<port>.
# Re-runnable: a server this script started before (same folder) is stopped and its data made afresh.
#   bash runtime/ldap/start.sh [port]     (default 3389; folder TARA_LDAP_DIR, default /tmp/tara-slapd)
#   bash runtime/ldap/start.sh stop
# Needs: apt-get install -y slapd ldap-utils. Nothing system-wide is changed.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
dir="${TARA_LDAP_DIR:-${TMPDIR:-/tmp}/tara-slapd}"
port="${1:-${TARA_LDAP_PORT:-3389}}"
slapd=$(command -v slapd || echo /usr/sbin/slapd)
slapadd=$(command -v slapadd || echo /usr/sbin/slapadd)

if [ -f "$dir/slapd.pid" ]; then
  pid=$(cat "$dir/slapd.pid")
  if kill "$pid" 2>/dev/null; then
    for _ in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
  fi
  rm -f "$dir/slapd.pid"
fi
[ "$port" = "stop" ] && exit 0

rm -rf "$dir/data"
mkdir -p "$dir/data"
cat > "$dir/slapd.conf" <<CONF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include /etc/ldap/schema/inetorgperson.schema
pidfile $dir/slapd.pid
argsfile $dir/slapd.args
modulepath /usr/lib/ldap
moduleload back_mdb
database mdb
maxsize 16777216
suffix "dc=tara,dc=local"
rootdn "cn=admin,dc=tara,dc=local"
directory $dir/data
access to attrs=userPassword by self read by anonymous auth by * none
access to * by * read
CONF

"$slapadd" -q -f "$dir/slapd.conf" -l "$here/seed.ldif"
"$slapd" -f "$dir/slapd.conf" -h "ldap://127.0.0.1:$port/"
for _ in $(seq 50); do
  if ldapsearch -x -H "ldap://127.0.0.1:$port" -b "dc=tara,dc=local" -s base dn >/dev/null 2>&1; then
    echo "slapd on ldap://127.0.0.1:$port (pid $(cat "$dir/slapd.pid"), folder $dir)"
    exit 0
  fi
  sleep 0.1
done
echo "slapd did not answer on port $port" >&2
exit 1
