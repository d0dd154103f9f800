# Outputs "1" when the Wi-Fi adapter (physical medium 9 = native 802.11) is enabled, "0" when it is disabled, "-1" when there is none.
param()

$adapter = Get-NetAdapter -Physical -ErrorAction SilentlyContinue | Where-Object { $_.NdisPhysicalMedium -eq 9 } | Select-Object -First 1
if (-not $adapter) { '-1' }
elseif ($adapter.Status -eq 'Disabled') { '0' }
else { '1' }
