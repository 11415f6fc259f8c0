#!/bin/bash
# Builds the installer and drives it through Mono's installutil, the stand-in for the setup's host,
# in scratch install folders. Needs a display: run it under xvfb-run -a.
cd "$(dirname "$0")/.." && dotnet build -nologo -v q || exit 1
pass=0 fail=0
check() { if eval "$2"; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; fi; }
old='C:\Program Files\Jalvato\SmartCurrency Sources\'
body() { printf '%s\r\n' "cd \"${1}Bin\"" "set SRC=${old%\\}" "${1}a.exe ${1}b.dll"; }
setup() {
  d=$(mktemp -d) c=$d/SmartDeviceApplication/BuildCab
  mkdir -p $c && cp bin/Debug/net48/CustomInstaller.dll $d
  for f in BuildCab.bat SmartDeviceCurrency_PPC.inf; do body "$old" > $c/$f; done
}
install() { (cd $d && MONO_IOMAP=all timeout 120 mono /usr/lib/mono/4.5/installutil.exe CustomInstaller.dll >log 2>&1); }

setup; install
check "install ends with status 0" '[ $? = 0 ]'
check "both files get the install folder" 'body "$d\\" > $d/want; cmp $d/want $c/BuildCab.bat && cmp $d/want $c/SmartDeviceCurrency_PPC.inf'

setup; rm $c/BuildCab.bat; install & pid=$!
check "an unreadable file is warned of in a box" 'w=$(timeout 60 xdotool search --sync --onlyvisible --name "^Error$" | head -1) && xdotool windowfocus --sync $w key Return'
wait $pid
check "install goes on and ends with status 0" '[ $? = 0 ]'
check "the other file is still rewritten" 'body "$d\\" | cmp - $c/SmartDeviceCurrency_PPC.inf'

echo "$pass passed, $fail failed"; [ $fail = 0 ]
