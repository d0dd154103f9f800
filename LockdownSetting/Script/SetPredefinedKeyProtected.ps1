# Blocks ($true) or allows ($false) one Keyboard Filter predefined key combination (WEKF_PredefinedKey.Enabled).
param([string]$KeyId, [bool]$ProtectStatus, [string]$ComputerName)
$ErrorActionPreference = 'Stop'

$key = Get-WmiObject -ComputerName $ComputerName -Namespace 'root\standardcimv2\embedded' -Class WEKF_PredefinedKey |
    Where-Object { $_.Id -eq $KeyId }
if (-not $key) { throw "Keyboard Filter has no predefined key '$KeyId'." }
if ($key.Enabled -ne $ProtectStatus) {
    $key.Enabled = $ProtectStatus
    $null = $key.Put()
}
