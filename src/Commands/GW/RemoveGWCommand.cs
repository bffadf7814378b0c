/*
 * Defines Remove-GW on RASCmdlet with RemoveGWProcModel and RemoveGWProc, defaulting to the Id
 * parameter set.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Processes.GWProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Remove, "GW", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Remove-GW")]
    public class RemoveGWCommand : RASCmdlet<RemoveGWProcModel, RemoveGWProc> 
    {
        /// <summary>
        /// The empty override discards the result model instead of using the base handling.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
