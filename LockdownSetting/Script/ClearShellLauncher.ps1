# Removes every Shell Launcher custom shell (WESL_UserSetting.RemoveCustomShell) and turns Shell Launcher off, so users get the normal desktop.
param([string]$ComputerName)
$ErrorActionPreference = 'Stop'

$ns = 'root\standardcimv2\embedded'
$class = Get-WmiObject -ComputerName $ComputerName -Namespace $ns -List -Class WESL_UserSetting
if (-not $class) { throw 'Shell Launcher (WESL_UserSetting) is not available.' }
foreach ($entry in @(Get-WmiObject -ComputerName $ComputerName -Namespace $ns -Class WESL_UserSetting)) {
    $result = $class.RemoveCustomShell($entry.Sid)
    if ($result.ReturnValue -ne 0) { throw "RemoveCustomShell($($entry.Sid)) failed ($($result.ReturnValue))." }
}
$result = $class.SetEnabled($false)
if ($result.ReturnValue -ne 0) { throw "Turning Shell Launcher off failed ($($result.ReturnValue))." }
