#!/bin/bash
# Stand-in for POHODA's SQL Server: makes the sample databases (stubs/Pohoda/pohoda-sample.sql) in
# DIR and writes PH.config into FO's DB folder, pointing SqlServer at DIR and MServerUrl at the
# local HTTP stand-in. Usage: pohoda-sample.sh FO_DATA_FOLDER [DIR]
set -euo pipefail
data="$1"; dir="${2:-$1/pohoda}"; here="$(dirname "$0")"
mkdir -p "$dir" "$data/DB"
for db in StwPh_sys "StwPh_$(date +%Y)"; do rm -f "$dir/$db.db"; sqlite3 "$dir/$db.db" < "$here/pohoda-sample.sql"; done
cat > "$data/DB/PH.config" <<XML
<?xml version="1.0"?>
<PhSettings><SqlServer>$dir</SqlServer><SqlDbPrefix>StwPh</SqlDbPrefix><MServerUrl>http://127.0.0.1:8765/pohoda</MServerUrl>
<MServerUser>fo</MServerUser><MServerPassword>fo</MServerPassword><Ico>12345678</Ico><YearCurrent>$(date +%Y)</YearCurrent>
<MultiYears>false</MultiYears><Stores /></PhSettings>
XML
