#!/usr/bin/env bash
# The private LAN: two network namespaces joined by a veth pair, the computer's side (obledor-pc,
# 10.77.59.1) and the devices' side (obledor-dev, 10.77.59.2), with the device stand-in
# (stubs/DeviceStandIn) on the devices' side. Nothing the library sends can leave them.
# Usage, as root: bash stubs/lan.sh COMMAND [ARGS...]
#   builds the solution and the native stand-in (stubs/iphlpapi) outside the namespaces (they
#   have no route to the package registry), creates the namespaces if missing, starts the stand-in, runs COMMAND on the computer's side
#   and stops the stand-in when COMMAND ends. COMMAND sees OBLEDOR_LAN, the devices' address.
# Settings: IP7_FIRMWARE=5.3 (default 7.1) is the stand-in IP7 unit's firmware;
#           STANDIN=off runs COMMAND with no stand-in.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
pc=obledor-pc dev=obledor-dev pc_addr=10.77.59.1 dev_addr=10.77.59.2
[ "$(id -u)" = 0 ] || { echo "lan.sh: run as root" >&2; exit 2; }

out=$(dotnet build "$root/ObleDor.slnx" -nologo -v q 2>&1) || { echo "$out"; exit 1; }
# The stand-in for Windows' iphlpapi.dll, which Save's route lookup calls.
gcc -shared -fPIC -O2 -o "$root/stubs/iphlpapi/libiphlpapi.dll.so" "$root/stubs/iphlpapi/iphlpapi.c"

if ! { ip netns list | grep -qw $pc && ip netns list | grep -qw $dev; }; then
  ip netns del $pc 2>/dev/null || true
  ip netns del $dev 2>/dev/null || true
  ip netns add $pc
  ip netns add $dev
  ip link add obl-pc netns $pc type veth peer name obl-dev netns $dev
  ip -n $pc addr add $pc_addr/24 dev obl-pc
  ip -n $dev addr add $dev_addr/24 dev obl-dev
  for side in "$pc obl-pc $dev_addr" "$dev obl-dev $pc_addr"; do
    read -r ns link gw <<< "$side"
    ip -n "$ns" link set lo up
    ip -n "$ns" link set "$link" up
    # Without a route, joining the multicast group fails ("Unknown socket error").
    ip -n "$ns" route add default via "$gw"
  done
fi

log="$root/stubs/DeviceStandIn/standin.log"
ip netns pids $dev | xargs -r kill    # a stand-in left by an interrupted run
if [ "${STANDIN:-on}" != off ]; then
  ip netns exec $dev dotnet "$root/stubs/DeviceStandIn/bin/Debug/net10.0/DeviceStandIn.dll" \
    $dev_addr "${IP7_FIRMWARE:-7.1}" > "$log" 2>&1 &
  standin=$!
  trap 'kill $standin 2>/dev/null; wait $standin 2>/dev/null || true' EXIT
  for _ in $(seq 100); do grep -q listening "$log" && break; sleep 0.1; done
  grep -q listening "$log" || { echo "lan.sh: the device stand-in did not start, see $log" >&2; exit 1; }
fi

export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1 DOTNET_SKIP_FIRST_TIME_EXPERIENCE=1
ip netns exec $pc env OBLEDOR_LAN=$dev_addr LD_LIBRARY_PATH="$root/stubs/iphlpapi${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" "$@"
