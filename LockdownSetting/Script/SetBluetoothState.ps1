# Turns the Bluetooth radio on (BluetoothStatus 1) or off (2) through Windows.Devices.Radios.
param([int]$BluetoothStatus)
$ErrorActionPreference = 'Stop'

Add-Type -AssemblyName System.Runtime.WindowsRuntime
$radioType = [Windows.Devices.Radios.Radio, Windows.System.Devices, ContentType=WindowsRuntime]
$asTask = [System.WindowsRuntimeSystemExtensions].GetMethods() | Where-Object {
    $_.Name -eq 'AsTask' -and $_.GetParameters().Count -eq 1 -and $_.GetParameters()[0].ParameterType.Name -eq 'IAsyncOperation`1' }
function Wait-Operation($operation, [type]$resultType) {
    $asTask.MakeGenericMethod($resultType).Invoke($null, @($operation)).Result
}

$access = Wait-Operation ($radioType::RequestAccessAsync()) ([Windows.Devices.Radios.RadioAccessStatus])
if ($access -ne 'Allowed') { throw "Access to the radios was refused ($access)." }
$listType = [System.Collections.Generic.IReadOnlyList`1].MakeGenericType($radioType)
$bluetooth = Wait-Operation ($radioType::GetRadiosAsync()) $listType | Where-Object { $_.Kind -eq 'Bluetooth' } | Select-Object -First 1
if (-not $bluetooth) { throw 'No Bluetooth radio found.' }
$result = Wait-Operation ($bluetooth.SetStateAsync([Windows.Devices.Radios.RadioState]$BluetoothStatus)) ([Windows.Devices.Radios.RadioAccessStatus])
if ($result -ne 'Allowed') { throw "Setting the Bluetooth radio state failed ($result)." }
