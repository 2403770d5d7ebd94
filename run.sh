#!/usr/bin/env bash
# bash run.sh test     installs what is missing, starts MariaDB, Xvfb and CUPS, builds, runs the tests
# bash run.sh example  the same set-up, then loads the sample data and opens the example window
set -euo pipefail
cd "$(dirname "$0")"

packages="mono-complete xvfb xauth mariadb-server cups printer-driver-cups-pdf poppler-utils fonts-noto-cjk"
missing=""
for p in $packages; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi

# MariaDB in place of the Oracle database: table names as the SQL writes them, in either case.
cnf=/etc/mysql/mariadb.conf.d/99-decbj.cnf
if [ ! -f $cnf ]; then
  printf '[mysqld]\nlower_case_table_names=1\nbind-address=127.0.0.1\n' > $cnf
  service mariadb stop >/dev/null 2>&1 || true
fi
mysqladmin ping >/dev/null 2>&1 || service mariadb start >/dev/null
mysql -e "CREATE DATABASE IF NOT EXISTS decbj CHARACTER SET utf8mb4;
  CREATE USER IF NOT EXISTS 'decbj'@'localhost' IDENTIFIED BY 'decbj';
  CREATE USER IF NOT EXISTS 'decbj'@'127.0.0.1' IDENTIFIED BY 'decbj';
  GRANT ALL ON decbj.* TO 'decbj'@'localhost'; GRANT ALL ON decbj.* TO 'decbj'@'127.0.0.1';"
# The schema only where its tables are not there yet: saved bills stay between starts.
[ -n "$(mysql -N decbj -e "SHOW TABLES LIKE 'DEC_BJBILL_STATUS'")" ] || mysql decbj < src/schema.sql

# Xvfb for Windows Forms.
export DISPLAY=:99
pgrep -x Xvfb >/dev/null || { Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 & sleep 1; }

# CUPS with the cups-pdf printer as the default: a printed bill arrives in /var/spool/cups-pdf/out.
sed -i 's|^Out .*|Out /var/spool/cups-pdf/out|; s|^#\?AnonDirName .*|AnonDirName /var/spool/cups-pdf/out|' /etc/cups/cups-pdf.conf
mkdir -p /var/spool/cups-pdf/out
pgrep -x cupsd >/dev/null || service cups start >/dev/null
for i in $(seq 20); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.5; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF

export MONO_IOMAP=all
case "${1:-test}" in
  test)
    dotnet test ;;
  example)
    # The sample data only where it is not there yet: the stock that saved bills draw stays.
    [ -n "$(mysql -N decbj -e "SELECT 1 FROM CUR_EMS3_HEAD WHERE EMS_NO = 'J0109A000001'")" ] || mysql decbj < example/sample-data.sql
    export RENLERA_IKEY_FILE=${RENLERA_IKEY_FILE:-$PWD/example/ikey.key}
    dotnet build example >/dev/null
    mono example/bin/Debug/net48/Renlera.DEC.Example.exe ;;
  *)
    echo "usage: bash run.sh [test|example]"; exit 2 ;;
esac
