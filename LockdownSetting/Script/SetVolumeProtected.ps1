# Protects or unprotects a volume with UWF from the next session on (UWF_Volume.Protect/Unprotect), creating its next-session entry if needed.
param([string]$DriveLetter, [bool]$ProtectStatus, [string]$ComputerName)
$ErrorActionPreference = 'Stop'

$ns = 'root\standardcimv2\embedded'
$volume = Get-WmiObject -ComputerName $ComputerName -Namespace $ns -Class UWF_Volume |
    Where-Object { -not $_.CurrentSession -and $_.DriveLetter -eq $DriveLetter } | Select-Object -First 1
if (-not $volume) {
    if (-not $ProtectStatus) { return }
    $volume = Set-WmiInstance -ComputerName $ComputerName -Namespace $ns -Class UWF_Volume -Arguments @{ CurrentSession = $false; DriveLetter = $DriveLetter }
}
if ($volume.Protected -ne $ProtectStatus) {
    $result = if ($ProtectStatus) { $volume.Protect() } else { $volume.Unprotect() }
    if ($result.ReturnValue -ne 0) { throw "Changing the UWF protection of $DriveLetter failed ($($result.ReturnValue))." }
}
