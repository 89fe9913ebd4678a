#!/usr/bin/env bash
# Builds ProcessRestrictor, runs it against processes started here and reads
# their affinity back from /proc/<pid>/status.
cd "$(dirname "$0")/.."
dotnet build --nologo -v q || exit 1
app=bin/Debug/net10.0/ProcessRestrictor
name=prtest-sleep
tmp=$(mktemp -d)
trap 'kill $pid $a $b 2>/dev/null; rm -rf "$tmp"' EXIT
passed=0 failed=0

check() {
  if [ "$2" = "$3" ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL $1: expected '$2', got '$3'"; fi
}
cpus() { awk '/Cpus_allowed_list/ { print $2 }' /proc/$1/status; }

$app; check "no arguments" 1 $?

sleep 60 & pid=$!
$app $pid 1; check "by pid" "0 0" "$? $(cpus $pid)"

cp "$(command -v sleep)" "$tmp/$name"
"$tmp/$name" 60 & a=$!
"$tmp/$name" 60 & b=$!
sleep 1
$app $name 1; check "by name" "0 0 0" "$? $(cpus $a) $(cpus $b)"

$app $pid x; check "mask not a number" 2 $?
$app $pid 0; check "mask refused by pid" 2 $?

echo "$passed passed, $failed failed"
[ $failed = 0 ]
