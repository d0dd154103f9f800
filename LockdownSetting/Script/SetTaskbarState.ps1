# Sets byte 8 of the taskbar's StuckRects3 "Settings" value (2 shown, 3 auto-hide) and restarts Explorer, which reads it at start and writes its own state back on exit.
param([int]$Status)
$ErrorActionPreference = 'Stop'

$key = 'HKCU:\Software\Microsoft\Windows\CurrentVersion\Explorer\StuckRects3'
$settings = (Get-ItemProperty -Path $key -Name Settings).Settings
if ($settings[8] -ne $Status) {
    $settings[8] = [byte]$Status
    Set-ItemProperty -Path $key -Name Settings -Value $settings
    $session = (Get-Process -Id $PID).SessionId
    Get-Process -Name explorer -ErrorAction SilentlyContinue | Where-Object { $_.SessionId -eq $session } | Stop-Process -Force
}
