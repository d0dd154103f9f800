# Outputs "<Memory|Disk>,<maximum size in MB>" for the UWF overlay of the next session (UWF_OverlayConfig).
param([string]$ComputerName)

$config = Get-WmiObject -ComputerName $ComputerName -Namespace 'root\standardcimv2\embedded' -Class UWF_OverlayConfig |
    Where-Object { -not $_.CurrentSession }
if (-not $config) { Write-Error 'UWF_OverlayConfig has no entry for the next session.'; return }
$kind = if ($config.Type -eq 1) { 'Disk' } else { 'Memory' }
"$kind,$($config.MaximumSize)"
