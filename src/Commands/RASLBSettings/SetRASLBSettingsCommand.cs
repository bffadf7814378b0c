/*
 * Defines Set-RASLBSettings on RASCmdlet with SetRASLBSettingsProcModel and SetRASLBSettingsProc,
 * with no default parameter set.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASLBSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Set", "RASLBSettings", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Set-RASLBSettings")]
    public class SetRASLBSettingsCommand : RASCmdlet<SetRASLBSettingsProcModel, SetRASLBSettingsProc>
    {
        /// <summary>
        /// The empty override discards the result model instead of using the base handling.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
