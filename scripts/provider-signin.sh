#!/usr/bin/env bash
# Signs in on a provider's page as a person would: asks the backend stand-in for the page the
# device shows (the page= address from `screen`) and prints where the provider then sends the
# page, for the device's `web <url>` command. DEVICE_NET is the backend (default 127.0.0.1:5080).
set -euo pipefail
url="$1"
base="${DEVICE_NET:-http://127.0.0.1:5080}"
rest="${url#*://}"
host="${rest%%/*}"
path="/${rest#*/}"
curl -s -o /dev/null -w '%{redirect_url}\n' -H "Host: $host" "$base$path"
