#!/usr/bin/env bash
# Serves an ASP.NET site folder on 127.0.0.1 under Mono: fastcgi-mono-server4 runs the application and
# nginx hands it the HTTP requests (Debian's xsp4 does not start on Mono 6.8).
# Usage: ./serve-site.sh <site root> <http port>      e.g. ./serve-site.sh Selnomex.Tara.TaraWeb/src 9080
# Stops with Ctrl-C (or when killed); its nginx and FastCGI server stop with it.
set -euo pipefail
site=$(cd "$1" && pwd); port=$2; fcgi=$((port + 10000))
run=$(mktemp -d /tmp/tara-site.XXXXXX)
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
  access_log $run/access.log;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  client_max_body_size 200m;
  server {
    listen 127.0.0.1:$port;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME $site\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$fcgi;
    }
  }
}
CONF
export MONO_IOMAP=all
(cd "$site" && exec fastcgi-mono-server4 /applications=/:. /socket=tcp:127.0.0.1:$fcgi /printlog=false) &
fpid=$!
nginx -c "$run/nginx.conf" &
npid=$!
trap 'kill $fpid $npid 2>/dev/null; rm -rf "$run"' EXIT INT TERM
echo "serving $site on http://127.0.0.1:$port/"
wait
