#!/usr/bin/env bash
# Builds the module and starts it for use: PostgreSQL (schema and the stand-in data loaded),
# the affiliate networks' stand-in on 127.0.0.1:8081, fastcgi-mono-server4 on 127.0.0.1:9000
# and nginx on 127.0.0.1:8080. Run again at any time: it restarts what it started.
# SHOP_PORT (site port, default 8080; the stand-in and FastCGI ports follow it) and SHOP_DB
# (database, default shopprofile) let a second copy run beside the first.
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
PORT=${SHOP_PORT:-8080}
DB=${SHOP_DB:-shopprofile}
RUN=/tmp/shopprofile-$PORT
mkdir -p "$RUN"

need=""
command -v fastcgi-mono-server4 >/dev/null || need="$need mono-xsp4 mono-mcs mono-fastcgi-server4"
command -v nginx >/dev/null || need="$need nginx-light"
command -v pg_ctlcluster >/dev/null || need="$need postgresql"
command -v curl >/dev/null || need="$need curl"
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi

dotnet build "$ROOT/Site.csproj" -nologo -v q

PGV=$(ls /etc/postgresql | sort -n | tail -1)
pg_ctlcluster "$PGV" main start 2>/dev/null || true
until pg_isready -q -h 127.0.0.1; do sleep 1; done
psql_root() { su postgres -c "psql -qAt $*"; }
[ "$(psql_root "-c \"SELECT 1 FROM pg_roles WHERE rolname='shopprofile'\"")" = 1 ] ||
  psql_root "-c \"CREATE ROLE shopprofile LOGIN PASSWORD 'shopprofile'\""
[ "$(psql_root "-c \"SELECT 1 FROM pg_database WHERE datname='$DB'\"")" = 1 ] ||
  psql_root "-c \"CREATE DATABASE $DB OWNER shopprofile ENCODING 'UTF8' TEMPLATE template0\""
export PGPASSWORD=shopprofile PGOPTIONS="-c client_min_messages=warning"
sed -i "s/Database=[^;]*;/Database=$DB;/" "$ROOT/Web.config"
psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U shopprofile "$DB" -f "$ROOT/App_Data/schema.sql" >/dev/null
psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U shopprofile "$DB" -f "$ROOT/stubs/members.sql" >/dev/null

for p in "$RUN"/*.pid; do
  [ -f "$p" ] && kill "$(cat "$p")" 2>/dev/null || true
  rm -f "$p"
done
sleep 1

if [ -f "$ROOT/stubs/AffiliateStub/AffiliateStub.csproj" ]; then
  dotnet build "$ROOT/stubs/AffiliateStub/AffiliateStub.csproj" -nologo -v q
  nohup dotnet "$ROOT/stubs/AffiliateStub/bin/AffiliateStub.dll" $((PORT + 1)) "${AFFILIATE_DATA:-$ROOT/stubs/affiliate-data.txt}" \
    >"$RUN/affiliate.log" 2>&1 & echo $! >"$RUN/affiliate.pid"
fi

http_proxy=http://127.0.0.1:$((PORT + 1)) nohup fastcgi-mono-server4 /applications=/:"$ROOT"/ /socket=tcp:127.0.0.1:$((PORT + 920)) \
  >"$RUN/mono.log" 2>&1 & echo $! >"$RUN/mono.pid"

cat >"$RUN/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $RUN;
  fastcgi_temp_path $RUN;
  proxy_temp_path $RUN;
  server {
    listen 127.0.0.1:$PORT;
    root $ROOT;
    # the host site's payment centre: its stand-in (stubs/PayOnline.aspx)
    location = /PayOnline/PayOnline.aspx {
      rewrite ^ /stubs/PayOnline.aspx last;
    }
    location / {
      fastcgi_pass 127.0.0.1:$((PORT + 920));
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
nginx -c "$RUN/nginx.conf"

for i in $(seq 1 120); do
  code=$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:$PORT/src/ProfileGuide.aspx || true)
  [ "$code" = 200 ] && break
  sleep 1
done
[ "$code" = 200 ] || { echo "the site did not answer (see $RUN/mono.log)"; exit 1; }
echo "http://127.0.0.1:$PORT/src/ProfileGuide.aspx"
