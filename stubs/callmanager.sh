#!/bin/bash
# Starts the call manager stand-ins on 127.0.0.1 with the settings of an ivr.ini:
#   FTP side:  Debian's pyftpdlib (package python3-pyftpdlib) on FtpPort, user Id/Pass
#   HTTP side: stubs/callmanager/http_stub.py on Port (Basic auth HttpId/HttpPass
#              when UseHttpAuth=True)
# Usage: stubs/callmanager.sh IVR_INI [FTP_ROOT [PID_FILE]]
#   FTP_ROOT  default /tmp/callmanager; hd/scenario, hd/en/voice, hd/ko/voice are made in it
#   PID_FILE  default FTP_ROOT.pids; gets "FTP_PID HTTP_PID" (also printed), so that
#             `kill $(cat PID_FILE)` stops both
# CALLMANAGER_LANG=en|ko (default en) is the language the HTTP side answers.
# Logs: FTP_ROOT.ftp.log and FTP_ROOT.http.log.
set -e
if [ -z "$1" ] || [ ! -f "$1" ]; then
	echo "usage: $0 IVR_INI [FTP_ROOT [PID_FILE]]" >&2
	exit 1
fi
ini=$1
root=${2:-/tmp/callmanager}
root=${root%/}
pidfile=${3:-$root.pids}
here=$(cd "$(dirname "$0")" && pwd)

# value of KEY in section [Transfer] of the ini (keys and section case-insensitive)
ini_get() {
	tr -d '\r' < "$ini" | awk -v key="$1" '
		/^[ \t]*\[/ { sec = tolower($0); gsub(/[ \t\[\]]/, "", sec); next }
		sec == "transfer" {
			p = index($0, "=")
			if (p == 0) next
			k = substr($0, 1, p - 1); v = substr($0, p + 1)
			gsub(/^[ \t]+|[ \t]+$/, "", k); gsub(/^[ \t]+|[ \t]+$/, "", v)
			if (tolower(k) == tolower(key)) { print v; exit }
		}'
}

host=$(ini_get Host)
port=$(ini_get Port)
ftp_port=$(ini_get FtpPort)
id=$(ini_get Id)
pass=$(ini_get Pass)
http_id=$(ini_get HttpId)
http_pass=$(ini_get HttpPass)
use_auth=$(ini_get UseHttpAuth)
port=${port:-80}
ftp_port=${ftp_port:-21}

case "$host" in
	127.0.0.1|localhost) ;;
	*) echo "$0: Host in $ini is '$host'; the stand-ins serve 127.0.0.1 only" >&2; exit 1 ;;
esac
if [ -z "$id" ] || [ -z "$pass" ]; then
	echo "$0: Id and Pass in [Transfer] of $ini must be set" >&2
	exit 1
fi

for p in "$ftp_port" "$port"; do
	if (exec 3<>"/dev/tcp/127.0.0.1/$p") 2>/dev/null; then
		echo "$0: port $p on 127.0.0.1 is already in use" >&2
		exit 1
	fi
done

mkdir -p "$root/hd/scenario" "$root/hd/en/voice" "$root/hd/ko/voice"

/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "$ftp_port" -w -u "$id" -P "$pass" -d "$root" \
	< /dev/null > "$root.ftp.log" 2>&1 &
ftp_pid=$!

auth=()
if [ "$(echo "$use_auth" | tr 'A-Z' 'a-z')" = "true" ]; then
	auth=(--auth --http-id "$http_id" --http-pass "$http_pass")
fi
/usr/bin/python3 "$here/callmanager/http_stub.py" --port "$port" --root "$root" \
	--language "${CALLMANAGER_LANG:-en}" "${auth[@]}" \
	< /dev/null > "$root.http.log" 2>&1 &
http_pid=$!

# wait until both ports answer
for i in $(seq 1 100); do
	if (exec 3<>"/dev/tcp/127.0.0.1/$ftp_port") 2>/dev/null \
		&& (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
		echo "$ftp_pid $http_pid" > "$pidfile"
		echo "$ftp_pid $http_pid"
		exit 0
	fi
	if ! kill -0 "$ftp_pid" 2>/dev/null || ! kill -0 "$http_pid" 2>/dev/null; then
		break
	fi
	sleep 0.1
done
echo "$0: the call manager stand-ins did not start (see $root.ftp.log, $root.http.log)" >&2
kill "$ftp_pid" "$http_pid" 2>/dev/null || true
exit 1
