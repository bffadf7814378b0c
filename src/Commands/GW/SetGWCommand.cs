/*
 * Defines Set-GW on RASCmdlet with SetGWProcModel and SetGWProc, defaulting to the Server
 * parameter set.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Processes.GWProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Set, "GW", DefaultParameterSetName = "Server", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Set-GW")]
    public class SetGWCommand : RASCmdlet<SetGWProcModel, SetGWProc>
    {
        /// <summary>
        /// The empty override discards the result model instead of using the base handling.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
