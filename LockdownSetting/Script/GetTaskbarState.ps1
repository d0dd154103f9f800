# Outputs byte 8 of the taskbar's StuckRects3 "Settings" value: "2" taskbar always shown, "3" auto-hide.
param()

$settings = (Get-ItemProperty -Path 'HKCU:\Software\Microsoft\Windows\CurrentVersion\Explorer\StuckRects3' -Name Settings -ErrorAction SilentlyContinue).Settings
if ($settings) { [string]$settings[8] }
