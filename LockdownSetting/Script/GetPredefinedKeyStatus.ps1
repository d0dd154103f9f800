# Outputs the Keyboard Filter WEKF_PredefinedKey instances (Id, Enabled = blocked); nothing when Keyboard Filter is absent.
param([string]$ComputerName)

Get-WmiObject -ComputerName $ComputerName -Namespace 'root\standardcimv2\embedded' -Class WEKF_PredefinedKey
