# Builds the module with the stand-in farm server beside it, then imports it into this pwsh.
# Start: dotnet tool restore && dotnet pwsh -NoExit -File ./start.ps1
dotnet build "$PSScriptRoot/src/PSAdmin.csproj" -v q -nologo | Out-Null
if ($LASTEXITCODE -ne 0) { throw "Build failed: run 'dotnet build src' to see why" }
Import-Module "$PSScriptRoot/src/bin/Debug/net10.0/PSAdmin.dll"
. "$PSScriptRoot/stubs/AccountDirectory/Register.ps1"
Write-Host "PSAdmin imported. Log on: New-RASSession -Username admin -Password (ConvertTo-SecureString 'Passw0rd' -AsPlainText -Force) -Server localhost"
