#!/usr/bin/env bash
# Builds the site, copies its assemblies into web/bin, makes the databases from the schema files
# when missing, and serves web/ at http://127.0.0.1:8080 through mono-fastcgi-server4 behind nginx.
# Ctrl-C stops both.
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD

missing=""
for package in mono-complete libmono-sqlite4.0-cil mono-fastcgi-server4 nginx sqlite3; do
  dpkg -s "$package" >/dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi

dotnet build Enterprise.sln -c Release
mkdir -p web/bin
for project in GalviVex.Controllers DorraRo.Controls DorraRo.DataProviders; do
  cp "$project"/bin/Release/net48/*.dll web/bin/
done

for schema in web/App_Data/*.sql; do
  database="${schema%.sql}.db"
  [ -f "$database" ] || sqlite3 "$database" < "$schema"
done

run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $run;
  fastcgi_temp_path $run;
  include /etc/nginx/mime.types;
  server {
    listen 127.0.0.1:8080;
    root $root/web;
    index Index.aspx index.html;
    location / {
      fastcgi_index Index.aspx;
      fastcgi_pass 127.0.0.1:9000;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF

export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$root/web" /socket=tcp:127.0.0.1:9000 &
server=$!
trap 'kill $server 2>/dev/null; nginx -c "$run/nginx.conf" -s stop 2>/dev/null; rm -rf "$run"' EXIT
echo "Serving web/ at http://127.0.0.1:8080"
nginx -c "$run/nginx.conf" -g 'daemon off;'
