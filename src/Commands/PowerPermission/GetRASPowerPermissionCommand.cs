/*
 * Defines Get-RASPowerPermission on RASCmdlet with GetRASPowerPermissionProcModel and
 * GetRASPowerPermissionProc, declaring RASPowerPermission output; its default parameter set is the
 * NAME_SET constant, which this class reaches without a qualifier.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASPowerPermissionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Get", "RASPowerPermission", DefaultParameterSetName = NAME_SET, HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Get-RASPowerPermission")]
    [OutputType(typeof(RASPowerPermission))]
    public class GetRASPowerPermissionCommand : RASCmdlet<GetRASPowerPermissionProcModel, GetRASPowerPermissionProc>
    {
    }
}
