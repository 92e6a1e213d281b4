#!/usr/bin/env bash
# Serves the sample on 127.0.0.1:PORT (default 8080): Debian's fastcgi-mono-server4 on
# 127.0.0.1:PORT+1 behind nginx, with their temporary files under a folder of their own. Both stop
# when this script does.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
port=${1:-8080}
fastcgi=$((port + 1))
tmp=$(mktemp -d)
mkdir -p "$tmp/nginx"

cat > "$tmp/nginx.conf" <<CONF
daemon off;
pid $tmp/nginx.pid;
error_log $tmp/nginx-error.log;
events {}
http {
  access_log off;
  client_body_temp_path $tmp/nginx/body;
  fastcgi_temp_path $tmp/nginx/fastcgi;
  proxy_temp_path $tmp/nginx/proxy;
  uwsgi_temp_path $tmp/nginx/uwsgi;
  scgi_temp_path $tmp/nginx/scgi;
  server {
    listen 127.0.0.1:$port;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME $here\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$fastcgi;
    }
  }
}
CONF

stop() {
  trap - EXIT INT TERM
  kill $(jobs -p) 2>/dev/null || true
  wait 2>/dev/null || true
  rm -rf "$tmp"
}
trap stop EXIT INT TERM

TMPDIR=$tmp HOME=$tmp fastcgi-mono-server4 /applications=/:"$here" /socket=tcp:127.0.0.1:$fastcgi \
  /logfile="$tmp/fastcgi.log" > "$tmp/fastcgi.out" 2>&1 &
nginx -c "$tmp/nginx.conf" &
echo "serving $here on http://127.0.0.1:$port/"
wait
