# Outputs the display brightness 0..100 (WmiMonitorBrightness.CurrentBrightness); nothing when no display has a backlight control.
param()

$monitor = Get-WmiObject -Namespace 'root\wmi' -Class WmiMonitorBrightness -ErrorAction SilentlyContinue | Select-Object -First 1
if ($monitor) { [int]$monitor.CurrentBrightness }
