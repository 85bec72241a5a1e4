#!/usr/bin/env bash
# Stand-in runner for the GDI+ gaps of libgdiplus (see gdiplus_stub.c): builds
# stubs/build/libgdiplus_stub.so with gcc when it is missing, then runs the command
# it is given with Mono pointed at it through a copy of Mono's config file.
# Usage: stubs/run.sh COMMAND [ARGS...]
set -e
here=$(cd "$(dirname "$0")" && pwd)
out="$here/build"
if [ ! -f "$out/libgdiplus_stub.so" ]; then
    mkdir -p "$out"
    gcc -shared -fPIC -O2 -o "$out/libgdiplus_stub.so" "$here/gdiplus_stub.c" -l:libgdiplus.so.0 -ldl -lm
fi
config="$(dirname "$(dirname "$(command -v mono)")")/etc/mono/config"
[ -f "$config" ] || config=/etc/mono/config
sed -E "s#(dll=\"(gdiplus|gdiplus\.dll|gdi32|gdi32\.dll)\" target=)\"[^\"]*\"#\1\"$out/libgdiplus_stub.so\"#" "$config" > "$out/config"
export MONO_CONFIG="$out/config"
exec "$@"
