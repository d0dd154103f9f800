# Enables or disables the Wi-Fi adapter(s) (physical medium 9 = native 802.11).
param([bool]$Enable)
$ErrorActionPreference = 'Stop'

$adapters = @(Get-NetAdapter -Physical | Where-Object { $_.NdisPhysicalMedium -eq 9 })
if ($adapters.Count -eq 0) { throw 'No Wi-Fi adapter found.' }
if ($Enable) { $adapters | Enable-NetAdapter -Confirm:$false }
else { $adapters | Disable-NetAdapter -Confirm:$false }
