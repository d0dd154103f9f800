# Sets Shell as the custom shell of the account SLCUserName with the given exit action (WESL_UserSetting.SetCustomShell) and turns Shell Launcher on.
param([string]$Shell, [int]$DefaultAction, [string]$ComputerName, [string]$SLCUserName)
$ErrorActionPreference = 'Stop'

$ns = 'root\standardcimv2\embedded'
$sid = [System.Security.Principal.NTAccount]::new($SLCUserName).Translate([System.Security.Principal.SecurityIdentifier]).Value
$class = Get-WmiObject -ComputerName $ComputerName -Namespace $ns -List -Class WESL_UserSetting
if (-not $class) { throw 'Shell Launcher (WESL_UserSetting) is not available.' }
if (Get-WmiObject -ComputerName $ComputerName -Namespace $ns -Class WESL_UserSetting -Filter "Sid = '$sid'") {
    $result = $class.RemoveCustomShell($sid)
    if ($result.ReturnValue -ne 0) { throw "RemoveCustomShell($sid) failed ($($result.ReturnValue))." }
}
$result = $class.SetCustomShell($sid, $Shell, $null, $null, $DefaultAction)
if ($result.ReturnValue -ne 0) { throw "SetCustomShell($sid) failed ($($result.ReturnValue))." }
$result = $class.SetEnabled($true)
if ($result.ReturnValue -ne 0) { throw "Turning Shell Launcher on failed ($($result.ReturnValue))." }
