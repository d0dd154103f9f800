# Keyboard Filter as a whole: on makes sure its service (MsKeyboardFilter) starts automatically and runs; off needs nothing more, the caller has already allowed every key.
param([bool]$KeyboardFilterStatus, [string]$ComputerName)
$ErrorActionPreference = 'Stop'

if (-not $KeyboardFilterStatus) { return }
$service = Get-WmiObject -ComputerName $ComputerName -Class Win32_Service -Filter "Name = 'MsKeyboardFilter'"
if (-not $service) { throw 'The Keyboard Filter service (MsKeyboardFilter) is not installed.' }
if ($service.StartMode -ne 'Auto') {
    $result = $service.ChangeStartMode('Automatic')
    if ($result.ReturnValue -ne 0) { throw "Setting MsKeyboardFilter to start automatically failed ($($result.ReturnValue))." }
}
if ($service.State -ne 'Running') {
    $result = $service.StartService()
    if ($result.ReturnValue -ne 0) { throw "Starting MsKeyboardFilter failed ($($result.ReturnValue))." }
}
