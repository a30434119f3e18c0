#!/usr/bin/env bash
# Installs (from Debian's packages), sets up and starts the real Firebird 3 server that MainActivity.internetString
# names, and creates its database with db/schema.sql when absent. Safe to run again.
set -eu
cd "$(dirname "$0")"
pw='<db-password>' db='c:\ammybase\ammydesk.fdb' conf=/etc/firebird/3.0
listening() { (exec 3<>/dev/tcp/127.0.0.1/59000) 2>/dev/null; }
if [ ! -x /usr/sbin/fbguard ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y firebird3.0-server firebird3.0-utils
fi
grep -q '^RemoteServicePort = 59000' $conf/firebird.conf || echo 'RemoteServicePort = 59000' >>$conf/firebird.conf
grep -qF "$db =" $conf/databases.conf || printf '%s = /var/lib/firebird/3.0/data/ammydesk.fdb\n' "$db" >>$conf/databases.conf
grep -q ' db-host.example' /etc/hosts || echo '127.0.0.1 db-host.example' >>/etc/hosts
if ! listening; then
  echo "create or alter user SYSDBA password '$pw' using plugin Srp; commit;" | isql-fb -q -user SYSDBA security.db
  mkdir -p /run/firebird3.0 /tmp/firebird
  chown -R firebird:firebird /run/firebird3.0 /tmp/firebird
  su -s /bin/sh firebird -c '/usr/sbin/fbguard -daemon -forever'
  for _ in $(seq 60); do listening && break; sleep 1; done
fi
if [ ! -f /var/lib/firebird/3.0/data/ammydesk.fdb ]; then
  echo "CREATE DATABASE 'localhost/59000:$db' USER 'SYSDBA' PASSWORD '$pw' DEFAULT CHARACTER SET WIN1253;" | isql-fb -q
  isql-fb -q -user SYSDBA -password "$pw" "localhost/59000:$db" -i schema.sql
fi
