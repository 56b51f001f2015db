#!/usr/bin/env bash
# A plain stand-in for the Move.me server (it runs on a PS3, which these machines lack).
# Usage: moveme-server.sh PACKETS_FILE [PORT]   (PORT is 7899 unless given)
# Listens on 127.0.0.1 with netcat (Debian's netcat-openbsd) and, once the game connects, sends the file's
# lines, one packet each (see PSMoveClient.cs for their form), 50 ms apart.
set -eu
coproc NC { nc -lv 127.0.0.1 "${2:-7899}" 2>&1; }
while read -r message <&"${NC[0]}"; do
  case $message in *onnection*) break ;; esac
done
while IFS= read -r line; do
  printf '%s\n' "$line" >&"${NC[1]}"
  sleep 0.05
done < "$1"
