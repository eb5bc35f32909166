#!/usr/bin/env bash
# Builds the project and serves web/ on Mono (fastcgi-mono-server4 behind nginx), both on 127.0.0.1.
# The port is the setting PORT (default 8080); the FastCGI server listens on PORT+1. "start.sh stop" stops both.
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-8080}"
RUN="${RUN_DIR:-/tmp/welririx-site-$PORT}"
mkdir -p "$RUN"
[ -f "$RUN/fastcgi.pid" ] && kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null || true
[ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
[ "${1:-}" = stop ] && exit 0
dotnet build -nologo -v q src/Welririx.CDR.CodeEnforcement.csproj >/dev/null
sleep 0.5
cat > "$RUN/nginx.conf" <<CONF
daemon on;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
	access_log off;
	client_body_temp_path $RUN/body;
	fastcgi_temp_path $RUN/fastcgi;
	proxy_temp_path $RUN/proxy;
	uwsgi_temp_path $RUN/uwsgi;
	scgi_temp_path $RUN/scgi;
	server {
		listen 127.0.0.1:$PORT;
		location / {
			fastcgi_pass 127.0.0.1:$((PORT + 1));
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
		}
	}
}
CONF
MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$PWD/web" /socket=tcp:127.0.0.1:$((PORT + 1)) /printlog=false >"$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
nginx -c "$RUN/nginx.conf"
for i in $(seq 1 60); do
	curl -fs -o /dev/null "http://127.0.0.1:$PORT/Default.aspx" && break
	sleep 1
done
echo "http://127.0.0.1:$PORT/Default.aspx"
