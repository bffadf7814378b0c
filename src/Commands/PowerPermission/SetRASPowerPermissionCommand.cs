/*
 * Defines Set-RASPowerPermission on RASCmdlet with SetRASPowerPermissionProcModel and
 * SetRASPowerPermissionProc, naming no default parameter set.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASPowerPermissionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Set", "RASPowerPermission", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Set-RASPowerPermission")]
    public class SetRASPowerPermissionCommand : RASCmdlet<SetRASPowerPermissionProcModel, SetRASPowerPermissionProc>
    {
        /// <summary>
        /// The empty override discards the result model instead of using the base handling.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
