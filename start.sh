#!/bin/bash
# Starts Brametra on this machine: the SQL Server stand-in (127.0.0.1:1433, database var/brametra.db),
# fastcgi-mono-server4 hosting src/ as /brametra (127.0.0.1:9000) and nginx in front (127.0.0.1:8080).
# Builds first when a build is missing or older than its sources.
#   ./start.sh           (re)start; keeps var/brametra.db (made from db/ when it does not exist)
#   ./start.sh --reset   (re)start on a fresh database made from db/
#   ./start.sh --stop    stop everything
# Processes run in the background; their pid files and logs are in var/.
set -e
# Descriptors the caller left open (e.g. the lock file of `flock LOCK ./start.sh`) are not handed on to
# the servers, which outlive this script.
for fd in $(ls /proc/$$/fd 2>/dev/null); do
	case "$fd" in 0|1|2|255) ;; *) eval "exec $fd>&-" 2>/dev/null || true ;; esac
done
ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
cd "$ROOT"
VAR="$ROOT/var"
mkdir -p "$VAR"
SQL_PORT=1433
FCGI_PORT=9000
HTTP_PORT=8080
URL="http://127.0.0.1:$HTTP_PORT/brametra/Login.aspx"
BUILD_LOCK="${BUILD_LOCK:-$VAR/build.lock}"

RESET=0
case "${1:-}" in
	--stop) ;;
	--reset) RESET=1 ;;
	"") ;;
	*) echo "usage: $0 [--reset|--stop]" >&2; exit 2 ;;
esac

stop_pid() {	# stop_pid NAME: ends the process in var/NAME.pid and waits for it
	local f="$VAR/$1.pid" pid
	[ -f "$f" ] || return 0
	pid="$(cat "$f")"
	if [ -n "$pid" ] && kill -0 "$pid" 2>/dev/null; then
		kill "$pid" 2>/dev/null || true
		for _ in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
		kill -9 "$pid" 2>/dev/null || true
	fi
	rm -f "$f"
}

stop_all() {
	if [ -f "$VAR/nginx.pid" ] && [ -f "$VAR/nginx.conf" ]; then
		nginx -p "$VAR/" -c "$VAR/nginx.conf" -s quit 2>/dev/null || true
		for _ in $(seq 50); do [ -f "$VAR/nginx.pid" ] || break; sleep 0.1; done
	fi
	stop_pid nginx
	stop_pid fastcgi
	stop_pid sqlserver
}

wait_port_free() {	# a port still held by a process we do not know of is an error
	for _ in $(seq 50); do
		(exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null || return 0
		sleep 0.1
	done
	echo "start.sh: port $1 on 127.0.0.1 is in use by another program" >&2
	exit 1
}

stop_all
if [ "${1:-}" = "--stop" ]; then
	echo "stopped"
	exit 0
fi

# ---- build ------------------------------------------------------------------------------------------
newer_than() {	# newer_than FILE PATH...: prints a source newer than FILE (or anything when FILE is missing)
	local target="$1"; shift
	if [ ! -f "$target" ]; then echo missing; return; fi
	find "$@" \( -name bin -o -name obj \) -prune -o \( -name '*.cs' -o -name '*.csproj' \) -newer "$target" -print 2>/dev/null | head -1
}

STUBS=$(ls -d stubs/*/ | grep -v '^stubs/SqlServer/$')	# the stand-ins brametra.csproj references
if [ -n "$(newer_than src/bin/brametra.dll src $STUBS brametra.csproj)" ]; then
	echo "building brametra.dll ..."
	flock "$BUILD_LOCK" dotnet build brametra.csproj -v q -nologo > "$VAR/build.log" 2>&1 || { tail -40 "$VAR/build.log" >&2; echo "start.sh: build failed (var/build.log)" >&2; exit 1; }
	touch src/bin/brametra.dll
fi
SQLSERVER_DLL=stubs/SqlServer/bin/Release/net10.0/SqlServer.dll
if [ -n "$(newer_than "$SQLSERVER_DLL" stubs/SqlServer)" ]; then
	echo "building the SQL Server stand-in ..."
	dotnet build stubs/SqlServer/SqlServer.csproj -c Release -v q -nologo > "$VAR/build-sqlserver.log" 2>&1 || { tail -40 "$VAR/build-sqlserver.log" >&2; echo "start.sh: build failed (var/build-sqlserver.log)" >&2; exit 1; }
	touch "$SQLSERVER_DLL"
fi

# ---- SQL Server stand-in ----------------------------------------------------------------------------
wait_port_free $SQL_PORT
LOAD=()
if [ $RESET = 1 ] || [ ! -f "$VAR/brametra.db" ]; then
	rm -f "$VAR/brametra.db" "$VAR/brametra.db-journal" "$VAR/brametra.db-wal" "$VAR/brametra.db-shm"
	LOAD=(--load "$ROOT/db")
fi
: > "$VAR/sqlserver.log"
nohup setsid dotnet "$SQLSERVER_DLL" --port $SQL_PORT --db "$VAR/brametra.db" "${LOAD[@]}" >> "$VAR/sqlserver.log" 2>&1 < /dev/null &
echo $! > "$VAR/sqlserver.pid"
for i in $(seq 600); do
	grep -qi listening "$VAR/sqlserver.log" && break
	if ! kill -0 "$(cat "$VAR/sqlserver.pid")" 2>/dev/null; then
		tail -20 "$VAR/sqlserver.log" >&2; echo "start.sh: the SQL Server stand-in stopped (var/sqlserver.log)" >&2
		rm -f "$VAR/brametra.db"; exit 1
	fi
	[ $i = 600 ] && { echo "start.sh: the SQL Server stand-in did not start in time (var/sqlserver.log)" >&2; stop_all; exit 1; }
	sleep 0.2
done

# ---- ASP.NET host (Mono) ----------------------------------------------------------------------------
wait_port_free $FCGI_PORT
mkdir -p "$VAR/aspnet-temp"
: > "$VAR/fastcgi.log"
# A 64 MB nursery: the pages make much short-lived data (DataSets), and the default 4 MB one collected it
# several times a second.
MONO_GC_PARAMS="${MONO_GC_PARAMS:-nursery-size=64m}" MONO_IOMAP=all TMPDIR="$VAR/aspnet-temp" nohup setsid fastcgi-mono-server4 "/applications=/brametra:$ROOT/src" \
	"/socket=tcp:127.0.0.1:$FCGI_PORT" /printlog=true >> "$VAR/fastcgi.log" 2>&1 < /dev/null &
echo $! > "$VAR/fastcgi.pid"

# ---- nginx ------------------------------------------------------------------------------------------
wait_port_free $HTTP_PORT
mkdir -p "$VAR/nginx-temp"
sed -e "s#@USER@#$(id -un) $(id -gn)#g" -e "s#@VAR@#$VAR#g" -e "s#@SRC@#$ROOT/src#g" -e "s#@HTTP_PORT@#$HTTP_PORT#g" -e "s#@FCGI_PORT@#$FCGI_PORT#g" \
	conf/nginx.conf > "$VAR/nginx.conf"
nginx -p "$VAR/" -c "$VAR/nginx.conf" -e "$VAR/nginx-error.log"

# ---- ready? -----------------------------------------------------------------------------------------
http_status() {	# http_status PATH: the status code of a GET to 127.0.0.1:$HTTP_PORT (bash only, no curl needed)
	local line
	exec 3<>"/dev/tcp/127.0.0.1/$HTTP_PORT" || return 0
	printf 'GET %s HTTP/1.0\r\nHost: 127.0.0.1\r\nUser-Agent: start.sh\r\n\r\n' "$1" >&3
	read -r -t 120 line <&3 || true
	exec 3<&-
	echo "$line" | cut -d' ' -f2
}
for i in $(seq 600); do
	code="$(http_status /brametra/Login.aspx 2>/dev/null || true)"
	[ "$code" = 200 ] && break
	if ! kill -0 "$(cat "$VAR/fastcgi.pid")" 2>/dev/null; then
		tail -20 "$VAR/fastcgi.log" >&2; echo "start.sh: fastcgi-mono-server4 stopped (var/fastcgi.log)" >&2; stop_all; exit 1
	fi
	[ $i = 600 ] && { echo "start.sh: Login.aspx did not answer (HTTP $code; var/fastcgi.log)" >&2; stop_all; exit 1; }
	sleep 0.5
done
echo "$URL"
