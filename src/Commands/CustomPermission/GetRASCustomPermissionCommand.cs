/*
 * Defines Get-RASCustomPermission on RASCmdlet with GetRASCustomPermissionProcModel and
 * GetRASCustomPermissionProc, declaring RASCustomPermission output; VerbsCommon.Get supplies the
 * verb Get and no default parameter set is named.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASCustomPermissionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Get, "RASCustomPermission", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Get-RASCustomPermission")]
    [OutputType(typeof(RASCustomPermission))]
    public class GetRASCustomPermissionCommand : RASCmdlet<GetRASCustomPermissionProcModel, GetRASCustomPermissionProc>
    {
    }
}
