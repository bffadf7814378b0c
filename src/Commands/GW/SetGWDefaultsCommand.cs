/*
 * Defines Set-GWDefaultSettings on RASCmdlet with SetGWDefaultsProcModel and SetGWDefaultsProc,
 * with no default parameter set named.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Processes.GWProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Set, "GWDefaultSettings", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Set-GWDefaultSettings")]
    public class SetGWDefaultsCommand : RASCmdlet<SetGWDefaultsProcModel, SetGWDefaultsProc>
    {
        /// <summary>
        /// The empty override discards the result model instead of using the base handling.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
