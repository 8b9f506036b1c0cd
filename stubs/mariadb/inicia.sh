#!/usr/bin/env bash
# Starts the database stand-in: Debian's MariaDB with sql_mode=ORACLE in place of the DMS's Oracle
# server, with the database xentry (user xentry, password xentry) holding the DMS schema and TO_DATE.
set -e
cd "$(dirname "$0")/../.."
printf '[mysqld]\nsql_mode=ORACLE\nbind-address=127.0.0.1\n' > /etc/mysql/mariadb.conf.d/99-xentry.cnf
mysql -e 'select 1' >/dev/null 2>&1 || service mariadb start >/dev/null
if ! mysql -e 'use xentry' 2>/dev/null; then
    mysql -e "create database xentry character set utf8mb4;
        create user if not exists 'xentry'@'%' identified by 'xentry';
        create user if not exists 'xentry'@'localhost' identified by 'xentry';
        grant all on xentry.* to 'xentry'@'%'; grant all on xentry.* to 'xentry'@'localhost';"
    mysql xentry < xentry2/sql/schema.sql
fi
mysql xentry < stubs/mariadb/to_date.sql
