#!/usr/bin/env bash
# Compiles the Android resources of the app as Xamarin.Android's build does, and writes
# Resource.designer.cs.
#
#   resources.sh <DroidDir> <OutDir>
#
# <DroidDir> holds Resources/ and Properties/AndroidManifest.xml. Into <OutDir> it writes:
#   res/                  the resources with lower-cased file names (aapt takes only [a-z0-9_.])
#   gen/                  aapt's R.java
#   R.txt                 aapt's text symbols
#   R.names.txt           R.txt with the names as the code spells them (original case of the files)
#   Resource.designer.cs  namespace ZenvoRo.Droid, class Resource, one nested class per resource type
#
# framework-res.apk: $ANDROID_FRAMEWORK_RES, else Debian's android-framework-res package.
# Exits non-zero, with aapt's message on stderr, when aapt fails.
set -euo pipefail

if [ $# -ne 2 ]; then
    echo "usage: $0 <DroidDir> <OutDir>" >&2
    exit 2
fi
DROID=${1%/}
OUT=${2%/}
RES=$DROID/Resources
MANIFEST=$DROID/Properties/AndroidManifest.xml
NAMESPACE=${RESOURCE_NAMESPACE:-ZenvoRo.Droid}

[ -d "$RES" ] || { echo "resources.sh: error: no resource folder $RES" >&2; exit 1; }
[ -f "$MANIFEST" ] || { echo "resources.sh: error: no manifest $MANIFEST" >&2; exit 1; }
command -v aapt >/dev/null || { echo "resources.sh: error: aapt not found (apt-get install aapt android-framework-res)" >&2; exit 1; }

FRAMEWORK=${ANDROID_FRAMEWORK_RES:-}
if [ -z "$FRAMEWORK" ]; then
    FRAMEWORK=/usr/share/android-framework-res/framework-res.apk
    if [ ! -f "$FRAMEWORK" ] && command -v dpkg >/dev/null; then
        FRAMEWORK=$(dpkg -L android-framework-res 2>/dev/null | grep '/framework-res\.apk$' | head -n 1 || true)
    fi
fi
[ -n "$FRAMEWORK" ] && [ -f "$FRAMEWORK" ] || {
    echo "resources.sh: error: framework-res.apk not found (apt-get install android-framework-res, or set ANDROID_FRAMEWORK_RES)" >&2
    exit 1
}

mkdir -p "$OUT"
WORK=$(mktemp -d "$OUT/.work.XXXXXX")
trap 'rm -rf "$WORK"' EXIT

# (a) Copy Resources/ with every file name lower-cased; remember the original names.
#     names.map lines: "<type> <lower-case name> <original name>", type = folder name without qualifiers.
mkdir -p "$WORK/res"
: > "$WORK/names.map"
: > "$WORK/paths.map"
status=0
while IFS= read -r -d '' file; do
    rel=${file#"$RES"/}
    dir=${rel%/*}
    base=${rel##*/}
    if [ "$dir" = "$rel" ]; then
        echo "resources.sh: note: $rel is not in a resource folder; skipped" >&2
        continue
    fi
    if [ "${dir#*/}" != "$dir" ]; then
        echo "resources.sh: error: $rel: resource files belong in one folder level below Resources/" >&2
        status=1; continue
    fi
    lower=$(printf '%s' "$base" | tr 'A-Z' 'a-z')
    if [[ ! $lower =~ ^[a-z0-9_.]+$ ]]; then
        echo "resources.sh: error: $rel: invalid file name; only [A-Za-z0-9_.] are allowed" >&2
        status=1; continue
    fi
    mkdir -p "$WORK/res/$dir"
    if [ -e "$WORK/res/$dir/$lower" ]; then
        echo "resources.sh: error: $rel: another file in $dir/ has the same name ignoring case" >&2
        status=1; continue
    fi
    cp "$file" "$WORK/res/$dir/$lower"
    printf '%s\t%s\n' "$OUT/res/$dir/$lower" "$file" >> "$WORK/paths.map"
    case "$dir" in values|values-*) continue ;; esac
    type=${dir%%-*}
    stem=${base%%.*}   # icon.9.png -> icon, Check.png -> Check
    printf '%s %s %s\n' "$type" "$(printf '%s' "$stem" | tr 'A-Z' 'a-z')" "$stem" >> "$WORK/names.map"
done < <(find "$RES" -type f ! -name '.*' -print0 | sort -z)
[ $status -eq 0 ] || exit $status

rm -rf "$OUT/res"
mv "$WORK/res" "$OUT/res"
rm -rf "$OUT/gen"
mkdir -p "$OUT/gen"

# (b) aapt: R.java and R.txt.
if ! aapt package -f -m \
        -M "$MANIFEST" \
        -S "$OUT/res" \
        -I "$FRAMEWORK" \
        -J "$OUT/gen" \
        --output-text-symbols "$WORK" \
        > "$WORK/aapt.log" 2>&1; then
    echo "resources.sh: error: aapt failed:" >&2
    # Name the original files, not the lower-cased copies.
    awk -F '\t' 'FILENAME == ARGV[1] { map[$1] = $2; next }
        { for (p in map) { i = index($0, p); if (i) { $0 = substr($0, 1, i - 1) map[p] substr($0, i + length(p)) ; break } }
          # "file:17: error: text" -> "file(17): error: text", the form MSBuild reports as an error.
          if (match($0, /:[0-9]+: (error|warning): /)) {
              pos = substr($0, RSTART + 1); n = index(pos, ":")
              $0 = substr($0, 1, RSTART - 1) "(" substr(pos, 1, n - 1) ")" substr(pos, n)
          }
          print }' \
        "$WORK/paths.map" "$WORK/aapt.log" >&2
    exit 1
fi
[ -s "$WORK/aapt.log" ] && cat "$WORK/aapt.log" >&2
[ -f "$WORK/R.txt" ] || { echo "resources.sh: error: aapt wrote no R.txt" >&2; exit 1; }

# (c) R.names.txt (R.txt with the original names) and Resource.designer.cs.
awk -v names="$WORK/R.names.txt" -v designer="$WORK/Resource.designer.cs" -v ns="$NAMESPACE" '
    FILENAME == ARGV[1] { orig[$1 " " $2] = $3; next }   # names.map
    {
        # R.txt: "int <type> <name> <value>" or "int[] styleable <name> { v, v }"
        kind = $1; type = $2; name = $3
        if (kind == "int" && ((type " " name) in orig)) name = orig[type " " name]
        line = kind " " type " " name
        for (i = 4; i <= NF; i++) line = line " " $i
        print line > names
        if (!(type in seen)) { seen[type] = 1; order[++ntypes] = type }
        n = ++count[type]
        if (kind == "int[]") {
            v = ""
            for (i = 4; i <= NF; i++) v = v " " $i
            gsub(/^ *\{ */, "", v); gsub(/ *\} *$/, "", v)
            decl[type, n] = "public static int[] " name " = new int[] { " v " };"
        } else {
            decl[type, n] = "public const int " name " = " $4 ";"
        }
    }
    function cls(t) {
        if (t == "anim") return "Animation"
        if (t == "attr") return "Attribute"
        if (t == "dimen") return "Dimension"
        if (t == "bool") return "Boolean"
        if (t == "integer") return "Integer"
        if (t == "styleable") return "Styleable"
        return toupper(substr(t, 1, 1)) substr(t, 2)
    }
    END {
        print "// <auto-generated>Written by build/resources.sh from aapt'"'"'s R.txt. Do not edit.</auto-generated>" > designer
        print "#pragma warning disable 1591" > designer
        print "namespace " ns > designer
        print "{" > designer
        print "    public partial class Resource" > designer
        print "    {" > designer
        for (k = 1; k <= ntypes; k++) {
            t = order[k]
            print "        public partial class " cls(t) > designer
            print "        {" > designer
            for (i = 1; i <= count[t]; i++) print "            " decl[t, i] > designer
            print "        }" > designer
        }
        print "    }" > designer
        print "}" > designer
    }
' "$WORK/names.map" "$WORK/R.txt"

mv -f "$WORK/R.txt" "$OUT/R.txt"
mv -f "$WORK/R.names.txt" "$OUT/R.names.txt"
mv -f "$WORK/Resource.designer.cs" "$OUT/Resource.designer.cs"
