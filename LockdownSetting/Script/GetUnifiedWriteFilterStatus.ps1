# Outputs "Enable" or "Disable": whether UWF filters the current session (UWF_Filter.CurrentEnabled); nothing when UWF is absent.
param([string]$ComputerName)

$filter = Get-WmiObject -ComputerName $ComputerName -Namespace 'root\standardcimv2\embedded' -Class UWF_Filter
if ($filter) {
    if ($filter.CurrentEnabled) { 'Enable' } else { 'Disable' }
}
