# Outputs the whole "uwfmgr.exe get-config" report as one string with CRLF line ends.
param()

$report = uwfmgr.exe get-config
if ($LASTEXITCODE -ne 0) { Write-Error "uwfmgr.exe get-config failed (exit code $LASTEXITCODE)."; return }
$report -join "`r`n"
