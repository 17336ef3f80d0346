#!/usr/bin/env bash
# ./site.sh start: builds, starts PostgreSQL, the SQL Server stand-in, fastcgi-mono-server4 and nginx on free
# loopback ports and prints the site's address. ./site.sh test: the same, runs the tests, then stops it all.
set -euo pipefail
TOP=$(cd "$(dirname "$0")" && pwd)
WEB=$TOP/web
RUN=${RUN:-/tmp/caltavan-site}
PG=/usr/lib/postgresql/15/bin

libre() { python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])'; }
esperar() { for i in $(seq 1 120); do (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.5; done; echo "port $1 did not open" >&2; return 1; }

detener() {
  [ -f "$RUN/pids" ] && kill $(cat "$RUN/pids") 2>/dev/null || true
  [ -d "$RUN/pg" ] && runuser -u postgres -- $PG/pg_ctl -D "$RUN/pg" -m fast stop >/dev/null 2>&1 || true
  rm -f "$RUN/pids"
}

iniciar() {
  detener
  rm -rf "$RUN"; mkdir -p "$RUN/pg" "$WEB/App_Data/Archivos"; chmod 755 "$RUN"; chown postgres "$RUN/pg"
  dotnet build "$WEB/Site.csproj" -nologo -v q
  dotnet build "$TOP/stubs/SqlServer/SqlServer.csproj" -nologo -v q -o "$RUN/sqlserver"
  PGPORT=$(libre); SQLPORT=$(libre); FCGIPORT=$(libre); PORT=${PORT:-$(libre)}
  runuser -u postgres -- $PG/initdb -D "$RUN/pg" -A trust -U postgres >/dev/null
  runuser -u postgres -- $PG/pg_ctl -D "$RUN/pg" -l "$RUN/pg/log" -w \
    -o "-p $PGPORT -k $RUN/pg -c listen_addresses=127.0.0.1" start >/dev/null
  psql -q -h 127.0.0.1 -p $PGPORT -U postgres -c "create database sia"
  PGCONN="Host=127.0.0.1;Port=$PGPORT;Username=postgres;Database=sia"
  dotnet "$RUN/sqlserver/SqlServer.dll" --apply "$WEB/App_Data/schema.sql" "$PGCONN"
  dotnet "$RUN/sqlserver/SqlServer.dll" $SQLPORT "$PGCONN" >"$RUN/sqlserver.log" 2>&1 &
  echo $! >>"$RUN/pids"
  cat >"$WEB/App_Data/conexion.config" <<XML
<connectionStrings>
  <add name="SIA_DB" connectionString="Server=127.0.0.1,$SQLPORT;Database=sia;User Id=sa;Password=sa;" />
</connectionStrings>
XML
  MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:$FCGIPORT >"$RUN/fastcgi.log" 2>&1 &
  echo $! >>"$RUN/pids"
  cat >"$RUN/nginx.conf" <<CONF
daemon off; user root; pid $RUN/nginx.pid; error_log $RUN/nginx.log;
events {}
http {
  access_log off; charset utf-8; client_max_body_size 50m; client_body_temp_path $RUN/body; fastcgi_temp_path $RUN/fastcgi;
  proxy_temp_path $RUN/proxy; uwsgi_temp_path $RUN/uwsgi; scgi_temp_path $RUN/scgi;
  server {
    listen 127.0.0.1:$PORT; root $WEB;
    location / {
      include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ""; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$FCGIPORT;
    }
  }
}
CONF
  nginx -c "$RUN/nginx.conf" >"$RUN/nginx.out" 2>&1 &
  echo $! >>"$RUN/pids"
  esperar $SQLPORT; esperar $FCGIPORT; esperar $PORT
  SITE_URL=http://127.0.0.1:$PORT/
  curl -s -o /dev/null --max-time 300 "${SITE_URL}Login.aspx"
  echo "Site: ${SITE_URL}Login.aspx"
}

case "${1:-start}" in
  start) iniciar ;;
  stop) detener ;;
  test) RUN=/tmp/caltavan-test; trap detener EXIT; iniciar; SITE_URL=$SITE_URL PGPORT=$PGPORT dotnet test "$TOP/tests" -nologo ;;
esac
