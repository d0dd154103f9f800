# Outputs "Enable" / "Disable" for the UWF protection of a volume in the next session, "NULL" when UWF has no entry for it.
param([string]$DriveLetter, [string]$ComputerName)

$volumes = Get-WmiObject -ComputerName $ComputerName -Namespace 'root\standardcimv2\embedded' -Class UWF_Volume
if (-not $?) { return }
$volume = $volumes | Where-Object { -not $_.CurrentSession -and $_.DriveLetter -eq $DriveLetter } | Select-Object -First 1
if (-not $volume) { 'NULL' }
elseif ($volume.Protected) { 'Enable' }
else { 'Disable' }
