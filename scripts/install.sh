#!/usr/bin/env bash
# Installs what the build needs beyond the .NET SDK: Debian's aapt and the framework resources
# it compiles the app's resources against.
set -euo pipefail
if command -v aapt >/dev/null && [ -e /usr/share/android-framework-res/framework-res.apk ]; then exit 0; fi
SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo
$SUDO apt-get update -qq
$SUDO apt-get install -y -qq aapt android-framework-res
