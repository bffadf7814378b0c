# Registers the stand-in account directory as the engine's IAccountManagement, once PSAdmin is imported.
$psadmin = [PSAdmin.Helpers.RASCmdlet].Assembly
# The module registers its own AccountManagement when its cmdlets are first used: do that first, then replace it.
[System.Runtime.CompilerServices.RuntimeHelpers]::RunClassConstructor([PSAdmin.Helpers.RASCmdlet].TypeHandle)
if (-not ('StandIn.AccountDirectory' -as [type])) {
    Add-Type -Path "$PSScriptRoot/AccountDirectory.cs" -ReferencedAssemblies $psadmin.Location, System.Linq, System.Runtime, System.Management.Automation
}
[StandIn.AccountDirectory]::File = "$PSScriptRoot/accounts.txt"
[RASAdminEngine.Core.ProcessEngine]::AddSingleton[RASAdminEngine.Core.Interface.IAccountManagement, StandIn.AccountDirectory]()
