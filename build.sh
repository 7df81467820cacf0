#!/usr/bin/env bash
# Builds every part into bin/.  `bash build.sh test` also runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all

# Projects that compile, in build order (each goes into bin/).
PROJECTS=(
  004_DetectWanInterface/DetectWanInterface.csproj
  003_LMBCHelper/LMBCHelper.csproj
  009_UserShortcutCreator/UserShortcutCreator.csproj
  stubs/DetwanHw/DetwanHw.csproj
  stubs/CarrierSignupPlugin/CarrierSignupPlugin.csproj
  001_Wananc/CreateWin7WanProfile.csproj
  010_Wananc/Wananc.csproj
  008_EvritraMobileBroadband/EvritraMobileBroadband.csproj
)

mkdir -p bin
gcc -shared -fPIC -O2 -o bin/libshell32.so stubs/shell32/shell32.c   # shell32.dll stand-in (003)
gcc -shared -fPIC -O2 -o bin/libwancom.so stubs/wancom/wancom.c     # wancom.dll stand-in: the WWAN card
# wanancsp.dat, the service-provider list: wanancsp.xml encrypted with WanXmlDecryptor's key and IV
# (the UTF-16 bytes of its 8-character strings), AES-128-CBC with PKCS7 padding.
openssl enc -aes-128-cbc -K 4b004500590050004c00480044005200 -iv 4900560050004c004800440052003000 \
  -in 001_Wananc/wanancsp.xml -out bin/wanancsp.dat
for p in "${PROJECTS[@]}"; do
  dotnet build "$p" -nologo -v q -clp:ErrorsOnly
done

# What Windows and the installer keep in the registry for the programs in bin/: the install folder
# and version (HKLM SOFTWARE\Evritra\MobileBroadbandConnect Path, Version) and the user's Local AppData and
# Desktop shell folders.
mkdir -p "$HOME/.local/share" "$HOME/Desktop"
(cd bin && csharp -e 'Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Evritra\MobileBroadbandConnect", "Path", System.Environment.CurrentDirectory + "/"); Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Evritra\MobileBroadbandConnect", "Version", "3.0.0.0"); Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", "Local AppData", System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)); Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", "Desktop", System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory));')
# The card's network adapter (the card stand-in's hardware id 106), whose state wananc.exe checks
# once the card says it is connected: here this machine's default-route interface. And the carrier
# sign-up plug-in that DetectWanIF starts after a connect: its stand-in, CarrierSignupPlugin.exe.
adapter="$(awk '$2 == "00000000" { print $1; exit }' /proc/net/route 2>/dev/null || true)"
(cd bin && WAN_ADAPTER="$adapter" csharp -r:DetectWanInterface.dll -e 'string k = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class\{4D36E972-E325-11CE-BFC1-08002bE10318}\0000"; Microsoft.Win32.Registry.SetValue(k, "ComponentId", @"usb\vid_05c6&pid_9202&mi_00"); Microsoft.Win32.Registry.SetValue(k, "NetCfgInstanceId", System.Environment.GetEnvironmentVariable("WAN_ADAPTER") ?? ""); Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + DetectWanInterface.DetectWanIF.REG_KEY_DALRADEX_PLGIN_PATH, DetectWanInterface.DetectWanIF.REG_VALUE_DALRADEX_PLGIN_PATH, System.Environment.CurrentDirectory + "/CarrierSignupPlugin.exe");')

if [ "${1:-}" = "test" ]; then
  dotnet build tests/Wananc.Tests/Wananc.Tests.csproj -nologo -v q -clp:ErrorsOnly
  runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
  display=""
  [ -n "${DISPLAY:-}" ] || display="xvfb-run -a"
  # Mono's libgdiplus can now and then crash while freeing fonts as the runner ends, and its crash
  # reporter then hangs before any result is written: such a run is ended and made once more.
  for try in 1 2; do
    rm -f obj/test-results.xml
    status=0
    (cd bin && timeout -s KILL 900 $display mono "$runner" Wananc.Tests.dll -noshadow -parallel none -xml ../obj/test-results.xml) || status=$?
    [ -f obj/test-results.xml ] && break
  done
  python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("obj/test-results.xml").getroot().find("assembly")
print(f"{a.get('passed')} passed, {a.get('failed')} failed")
PY
  exit $status
fi
