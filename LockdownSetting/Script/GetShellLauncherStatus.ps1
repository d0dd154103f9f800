# Outputs the user's custom shell ("" if none), its DefaultAction ("3" = do nothing if none), then "Enable"/"Disable" for Shell Launcher; nothing when Shell Launcher is absent.
param([string]$ComputerName, [string]$SLCUserName)

$ns = 'root\standardcimv2\embedded'
$class = Get-WmiObject -ComputerName $ComputerName -Namespace $ns -List -Class WESL_UserSetting
if (-not $class) { return }
try { $enabled = $class.IsEnabled().Enabled } catch { Write-Error $_; return }

$shell = ''
$action = '3'
try {
    $sid = [System.Security.Principal.NTAccount]::new($SLCUserName).Translate([System.Security.Principal.SecurityIdentifier]).Value
    $entry = Get-WmiObject -ComputerName $ComputerName -Namespace $ns -Class WESL_UserSetting -Filter "Sid = '$sid'"
    if ($entry) {
        $shell = [string]$entry.Shell
        $action = [string]$entry.DefaultAction
    }
} catch {
    # the account does not exist (yet), so it has no custom shell
}
$shell
$action
if ($enabled) { 'Enable' } else { 'Disable' }
