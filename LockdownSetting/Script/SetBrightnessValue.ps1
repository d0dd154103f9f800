# Sets the display brightness to Value percent (WmiMonitorBrightnessMethods.WmiSetBrightness).
param([int]$Value)
$ErrorActionPreference = 'Stop'

$monitors = @(Get-WmiObject -Namespace 'root\wmi' -Class WmiMonitorBrightnessMethods)
if ($monitors.Count -eq 0) { throw 'No display with a backlight control.' }
foreach ($monitor in $monitors) {
    $result = $monitor.WmiSetBrightness(0, $Value)
    if ($result.ReturnValue -ne 0) { throw "WmiSetBrightness failed ($($result.ReturnValue))." }
}
