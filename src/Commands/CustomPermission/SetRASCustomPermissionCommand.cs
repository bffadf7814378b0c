/*
 * Defines Set-RASCustomPermission on RASCmdlet with SetRASCustomPermissionProcModel and
 * SetRASCustomPermissionProc, defaulting to the Global parameter set.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASCustomPermissionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Set", "RASCustomPermission", DefaultParameterSetName = "Global", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Set-RASCustomPermission")]
    public class SetRASCustomPermissionCommand : RASCmdlet<SetRASCustomPermissionProcModel, SetRASCustomPermissionProc>
    {
        /// <summary>
        /// The empty override replaces the base handling of the result model, so nothing is done
        /// with it and no output type is declared.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
