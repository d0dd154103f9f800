# Sets the next session's UWF overlay type, maximum size (MB) and free space passthrough; changes nothing when they already match.
param([string]$ComputerName, [string]$OverlayKind, [int]$SizeMB, [int]$Passthrough)

$type = @{ Memory = 0; Disk = 1 }[$OverlayKind]
if ($null -eq $type) { throw "Unknown overlay kind '$OverlayKind'." }
$config = Get-WmiObject -ComputerName $ComputerName -Namespace 'root\standardcimv2\embedded' -Class UWF_OverlayConfig -ErrorAction Stop |
    Where-Object { -not $_.CurrentSession }
if (-not $config) { throw 'UWF_OverlayConfig has no entry for the next session.' }

function Assert-Success($result, [string]$what) {
    if ($result.ReturnValue -ne 0) { throw "$what failed ($($result.ReturnValue))." }
}
# A RAM overlay gets its type first, a disk overlay its size first (a disk overlay must be at least 1024 MB and fit in the free space).
if ($config.Type -ne $type -and $type -eq 0) { Assert-Success ($config.SetType(0)) 'UWF_OverlayConfig.SetType(0)' }
if ($config.MaximumSize -ne $SizeMB) { Assert-Success ($config.SetMaximumSize($SizeMB)) "UWF_OverlayConfig.SetMaximumSize($SizeMB)" }
if ($config.Type -ne $type -and $type -eq 1) { Assert-Success ($config.SetType(1)) 'UWF_OverlayConfig.SetType(1)' }

# Free space passthrough has no WMI member: uwfmgr reports it once per session, the next session last.
$wanted = if ($Passthrough -eq 1) { 'on' } else { 'off' }
$line = @(uwfmgr.exe overlay get-config) -match 'passthrough|パススルー' | Select-Object -Last 1
$current = if ($line -match '(ON|オン)\s*$') { 'on' } elseif ($line -match '(OFF|オフ)\s*$') { 'off' }
if ($current -ne $wanted) {
    $null = uwfmgr.exe overlay set-passthrough $wanted
    if ($LASTEXITCODE -ne 0) { throw "uwfmgr.exe overlay set-passthrough $wanted failed (exit code $LASTEXITCODE)." }
}
