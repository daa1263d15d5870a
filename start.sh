#!/usr/bin/env bash
# Serves src/ on http://127.0.0.1:PORT (default 8080): fastcgi-mono-server4 behind nginx, until stopped.
# The pages compile at their first request; the store src/App_Data/roles.db is made from schema.sql when missing.
set -eu
port=${1:-8080}
site=$(cd "$(dirname "$0")/src" && pwd)
run=$(mktemp -d) && chmod 755 "$run"  # nginx workers write request bodies there
[ -f "$site/App_Data/roles.db" ] || sqlite3 "$site/App_Data/roles.db" < "$site/App_Data/schema.sql"
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  server {
    listen 127.0.0.1:$port;
    root $site;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$((port + 1));
    }
  }
}
CONF
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$((port + 1)) &
nginx -c "$run/nginx.conf" &
wait
