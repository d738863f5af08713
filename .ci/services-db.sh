#!/bin/bash
# Installs (apt-get) and starts on loopback the databases the agent and job tests use. Idempotent: a server whose
# port already answers is left running; users and databases are created only when missing.
#   MariaDB     127.0.0.1:3306  (Debian mariadb-server; ODBC driver "MariaDB Unicode")
#   PostgreSQL  127.0.0.1:5432  (Debian postgresql;     ODBC driver "PostgreSQL Unicode")
# Each gets database/user/password telrovan_test/telrovan/telrovan, password auth over TCP 127.0.0.1.
# Tests read (defaults in brackets):
#   MARIADB_HOST [127.0.0.1] MARIADB_PORT [3306] MARIADB_DATABASE [telrovan_test] MARIADB_USER [telrovan]
#   MARIADB_PASSWORD [telrovan] MARIADB_ODBC_DRIVER [MariaDB Unicode]
#   PG_HOST [127.0.0.1] PG_PORT [5432] PG_DATABASE [telrovan_test] PG_USER [telrovan] PG_PASSWORD [telrovan]
#   PG_ODBC_DRIVER [PostgreSQL Unicode]
set -uo pipefail
export DEBIAN_FRONTEND=noninteractive
STATE=${SERVICES_DIR:-/tmp/telrovan-services}
mkdir -p "$STATE"
DB=${TEST_DB_NAME:-telrovan_test} USR=${TEST_DB_USER:-telrovan} PWD_=${TEST_DB_PASSWORD:-telrovan}

up() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
wait_up() {
  for _ in $(seq 1 60); do up "$1" && { echo "services-db: $2 on 127.0.0.1:$1"; return 0; }; sleep 1; done
  echo "services-db: $2 did not start on 127.0.0.1:$1 (see $STATE)" >&2; return 1
}

need=()
[ -x /usr/sbin/mariadbd ] || need+=(mariadb-server)
[ -x /usr/bin/pg_ctlcluster ] && ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1 || need+=(postgresql)
command -v odbcinst >/dev/null || need+=(unixodbc)
[ -e /usr/lib/x86_64-linux-gnu/odbc/libmaodbc.so ] || dpkg -s odbc-mariadb >/dev/null 2>&1 || need+=(odbc-mariadb)
dpkg -s odbc-postgresql >/dev/null 2>&1 || need+=(odbc-postgresql)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  # keep the packages' own service start out of the way (no init system here)
  printf '#!/bin/sh\nexit 101\n' > /usr/sbin/policy-rc.d; chmod +x /usr/sbin/policy-rc.d
  apt-get install -y -qq "${need[@]}" >/dev/null
  rm -f /usr/sbin/policy-rc.d
fi

# ODBC drivers: register them when the packages did not
register() { # name, library
  odbcinst -q -d -n "$1" >/dev/null 2>&1 && return 0
  local lib; lib=$(ls /usr/lib/*/odbc/"$2" 2>/dev/null | head -1)
  [ -n "$lib" ] || { echo "services-db: ODBC driver $2 not found" >&2; return 1; }
  printf '[%s]\nDescription=%s\nDriver=%s\n' "$1" "$1" "$lib" > "$STATE/odbc-$2.ini"
  odbcinst -i -d -f "$STATE/odbc-$2.ini" >/dev/null
}
register "MariaDB Unicode" libmaodbc.so
register "PostgreSQL Unicode" psqlodbcw.so

# MariaDB on loopback only
if ! up 3306; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql --datadir=/var/lib/mysql >/dev/null
  nohup setsid /usr/sbin/mariadbd --user=mysql --bind-address=127.0.0.1 --port=3306 > "$STATE/mariadb.log" 2>&1 &
fi
wait_up 3306 MariaDB && mariadb -uroot <<SQL
CREATE DATABASE IF NOT EXISTS \`$DB\`;
CREATE USER IF NOT EXISTS '$USR'@'127.0.0.1' IDENTIFIED BY '$PWD_';
CREATE USER IF NOT EXISTS '$USR'@'localhost' IDENTIFIED BY '$PWD_';
GRANT ALL ON \`$DB\`.* TO '$USR'@'127.0.0.1';
GRANT ALL ON \`$DB\`.* TO '$USR'@'localhost';
SQL

# PostgreSQL (Debian's cluster listens on localhost; password auth over 127.0.0.1 is the package default)
if ! up 5432; then
  ver=$(ls /usr/lib/postgresql | sort -n | tail -1)
  pg_lsclusters -h | grep -q . || pg_createcluster "$ver" main >/dev/null
  pg_ctlcluster $(pg_lsclusters -h | awk 'NR==1{print $1, $2}') start
fi
if wait_up 5432 PostgreSQL; then
  runuser -u postgres -- psql -qtAc "SELECT 1 FROM pg_roles WHERE rolname='$USR'" | grep -q 1 \
    || runuser -u postgres -- psql -qc "CREATE ROLE $USR LOGIN PASSWORD '$PWD_'"
  runuser -u postgres -- psql -qtAc "SELECT 1 FROM pg_database WHERE datname='$DB'" | grep -q 1 \
    || runuser -u postgres -- psql -qc "CREATE DATABASE $DB OWNER $USR"
fi

cat <<EOF
services-db: tests find the databases through these variables (defaults shown):
  MARIADB_HOST=127.0.0.1 MARIADB_PORT=3306 MARIADB_DATABASE=$DB MARIADB_USER=$USR MARIADB_PASSWORD=$PWD_ MARIADB_ODBC_DRIVER="MariaDB Unicode"
  PG_HOST=127.0.0.1 PG_PORT=5432 PG_DATABASE=$DB PG_USER=$USR PG_PASSWORD=$PWD_ PG_ODBC_DRIVER="PostgreSQL Unicode"
EOF
