#!/bin/bash
# Builds the site, creates its database, user and tables where missing, and serves it on
# 127.0.0.1:8080: fastcgi-mono-server4 behind nginx, with MariaDB.
#   ./site.sh        serves http://127.0.0.1:8080/Admin/AdminProductMaster.aspx until stopped
#   ./site.sh test   serves it, runs the tests against it, and stops what it started
set -e
cd "$(dirname "$0")"
for project in src/AlravanMVP stubs/CKEditor.NET stubs/AjaxControlToolkit; do
    dotnet build -nologo -v q "$project"
done
npm install --no-audit --no-fund
rm -rf src/Web/ckeditor && cp -r node_modules/ckeditor4 src/Web/ckeditor

stop=""
trap 'eval "$stop"' EXIT
trap exit INT TERM
if ! service mariadb status >/dev/null; then
    service mariadb start
    stop="service mariadb stop"
fi
mariadb < src/Web/App_Data/schema.sql
mkdir -p run
fastcgi-mono-server4 /applications=/:"$PWD/src/Web" /socket=tcp:127.0.0.1:9000 >run/mono.log 2>&1 &
mono=$!
stop="kill $mono; $stop"
nginx -p "$PWD/" -c "$PWD/nginx.conf"
stop="nginx -p '$PWD/' -c '$PWD/nginx.conf' -s stop; $stop"
for i in $(seq 120); do
    curl -sf -o /dev/null http://127.0.0.1:8080/Admin/AdminProductMaster.aspx && break
    sleep 1
done
if [ "$1" = test ]; then
    dotnet test tests
else
    echo "Serving http://127.0.0.1:8080/Admin/AdminProductMaster.aspx (Ctrl-C stops it)"
    wait $mono
fi
