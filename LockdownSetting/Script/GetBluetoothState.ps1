# Outputs the Bluetooth radio state as Windows.Devices.Radios.RadioState: "0" no radio/unknown, "1" on, "2" off, "3" disabled.
param()

Add-Type -AssemblyName System.Runtime.WindowsRuntime
$radioType = [Windows.Devices.Radios.Radio, Windows.System.Devices, ContentType=WindowsRuntime]
$asTask = [System.WindowsRuntimeSystemExtensions].GetMethods() | Where-Object {
    $_.Name -eq 'AsTask' -and $_.GetParameters().Count -eq 1 -and $_.GetParameters()[0].ParameterType.Name -eq 'IAsyncOperation`1' }
$listType = [System.Collections.Generic.IReadOnlyList`1].MakeGenericType($radioType)
$radios = $asTask.MakeGenericMethod($listType).Invoke($null, @($radioType::GetRadiosAsync())).Result
$bluetooth = $radios | Where-Object { $_.Kind -eq 'Bluetooth' } | Select-Object -First 1
if ($bluetooth) { [string][int]$bluetooth.State } else { '0' }
