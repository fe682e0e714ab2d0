#!/usr/bin/env bash
# The start: the backend stand-in in the background (its console shows the "sent" SMS codes), then the phone.
set -euo pipefail
cd "$(dirname "$0")"
export PHR_API_URL="${PHR_API_URL:-http://127.0.0.1:5080/}"
dotnet build PHR_MVVM.sln -v q -nologo >/dev/null
dotnet stubs/Server/bin/Debug/net10.0/Server.dll --urls "${PHR_API_URL%/}" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>"/dev/tcp/$(echo "$PHR_API_URL" | sed -E 's#^https?://([^:/]+):([0-9]+).*#\1/\2#')") 2>/dev/null; do sleep 0.2; done
dotnet stubs/Phone/bin/Debug/net10.0/Phone.dll
