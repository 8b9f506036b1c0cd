#!/usr/bin/env bash
# Starts the monitor on this machine's stand-ins: MariaDB (database xentry), the remote service
# stand-in on 127.0.0.1:8090 (queue folder ./servico-remoto) and, without a display, Xvfb.
set -e
cd "$(dirname "$0")"
bash stubs/mariadb/inicia.sh
dotnet build -v q -nologo MonitorXentry.sln >/dev/null
pgrep -f ServicoRemoto.exe >/dev/null || { mono stubs/ServicoRemoto/bin/Debug/net48/ServicoRemoto.exe 8090 servico-remoto > servico-remoto.log 2>&1 & }
export LINXREGISTRA=http://127.0.0.1:8090/registra
if [ -z "$DISPLAY" ]; then
    Xvfb :99 -screen 0 1024x768x24 >/dev/null 2>&1 &
    export DISPLAY=:99
    sleep 1
fi
exec mono MonitorXentry/bin/Debug/net48/MonitorXentry.exe
