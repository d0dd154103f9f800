# Enables or disables UWF from the next session on (UWF_Filter.Enable/Disable).
param([bool]$FilterEnabled, [string]$ComputerName)
$ErrorActionPreference = 'Stop'

$filter = Get-WmiObject -ComputerName $ComputerName -Namespace 'root\standardcimv2\embedded' -Class UWF_Filter
if (-not $filter) { throw 'UWF_Filter not found.' }
if ($filter.NextEnabled -ne $FilterEnabled) {
    $result = if ($FilterEnabled) { $filter.Enable() } else { $filter.Disable() }
    if ($result.ReturnValue -ne 0) { throw "Changing the UWF filter state failed ($($result.ReturnValue))." }
}
