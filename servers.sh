#!/usr/bin/env bash
# Starts the local servers that the program and its tests talk to; harmless to run again.
# MariaDB stands in for MySQL: a primary (binary log on, port 3307) and a replica of it (port 3308),
# both on 127.0.0.1, with the user that src/App.config names. aiosmtpd is the SMTP server on
# 127.0.0.1:25 and keeps each mail it is given under $ROOT/mail.
set -eu
ROOT=${SERVERS_ROOT:-/var/tmp/mysqlreplicationmonitor}
mkdir -p "$ROOT"

start() { # name port server-id [extra options]
    local dir=$ROOT/$1 port=$2 id=$3; shift 3
    if [ ! -d "$dir/data" ]; then
        mkdir -p "$dir"
        mariadb-install-db --no-defaults --user=mysql --datadir="$dir/data" --auth-root-authentication-method=socket > "$dir/install.log"
        chown -R mysql:mysql "$dir"
    fi
    if ! mariadb-admin --no-defaults --socket="$dir/sock" ping > /dev/null 2>&1; then
        mariadbd --no-defaults --user=mysql --datadir="$dir/data" --socket="$dir/sock" --pid-file="$dir/pid" \
            --port="$port" --bind-address=127.0.0.1 --skip-name-resolve --server-id="$id" --log-error="$dir/error.log" "$@" > /dev/null 2>&1 &
        for _ in $(seq 60); do
            mariadb-admin --no-defaults --socket="$dir/sock" ping > /dev/null 2>&1 && break
            sleep 1
        done
    fi
}
sql() { mariadb --no-defaults --socket="$ROOT/$1/sock" -uroot -N -e "$2"; }

start primary 3307 1 --log-bin=bin
start replica 3308 2 --relay-log=relay --slave-ddl-exec-mode=STRICT
# The users are made on the primary alone; the replica, replicating from the first binlog on, gets them too.
sql primary "CREATE USER IF NOT EXISTS 'monitor'@'%' IDENTIFIED BY 'monitor';
    GRANT SELECT, CREATE, ALTER, SUPER, REPLICATION CLIENT, REPLICATION SLAVE ADMIN, SLAVE MONITOR, BINLOG MONITOR ON *.* TO 'monitor'@'%';
    CREATE USER IF NOT EXISTS 'repl'@'%' IDENTIFIED BY 'repl';
    GRANT REPLICATION SLAVE ON *.* TO 'repl'@'%'"
if [ -z "$(sql replica 'SHOW SLAVE STATUS')" ]; then
    sql replica "CHANGE MASTER TO MASTER_HOST='127.0.0.1', MASTER_PORT=3307, MASTER_USER='repl', MASTER_PASSWORD='repl',
        MASTER_LOG_FILE='bin.000001', MASTER_LOG_POS=4, MASTER_CONNECT_RETRY=1, MASTER_USE_GTID=no; START SLAVE"
fi
for _ in $(seq 60); do
    [ -n "$(sql replica "SELECT 1 FROM mysql.user WHERE user='monitor'")" ] && break
    sleep 1
done

mkdir -p "$ROOT/mail/cur" "$ROOT/mail/new" "$ROOT/mail/tmp"
if ! (exec 3<>/dev/tcp/127.0.0.1/25) 2> /dev/null; then
    /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox "$ROOT/mail" > "$ROOT/smtp.log" 2>&1 &
    for _ in $(seq 30); do (exec 3<>/dev/tcp/127.0.0.1/25) 2> /dev/null && break; sleep 1; done
fi
echo "servers up: primary 127.0.0.1:3307, replica 127.0.0.1:3308, SMTP 127.0.0.1:25, mail in $ROOT/mail"
