#!/usr/bin/env bash
# Starts the backend stand-in on 127.0.0.1:5080 and the device with the app, its network pointed
# at it. ZENVORO_BUILD=generic runs the generic app; OFFLINE=1 leaves the device's network unset.
# Arguments go to the backend, e.g. --data <file> for another data file.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/Device/Device.csproj -v q -nologo >/dev/null
dotnet build stubs/Backend/Backend.csproj -v q -nologo >/dev/null
dotnet run --no-build --project stubs/Backend -- --urls http://127.0.0.1:5080 "$@" > backend.log 2>&1 &
backend=$!
trap 'kill $backend 2>/dev/null' EXIT
sleep 2
if [ "${OFFLINE:-0}" = 1 ]; then unset DEVICE_NET; else export DEVICE_NET=http://127.0.0.1:5080; fi
dotnet run --no-build --project stubs/Device
