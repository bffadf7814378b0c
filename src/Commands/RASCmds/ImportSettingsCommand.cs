/*
 * Registers Invoke-ImportSettings with no default parameter set, via RASCmdlet with
 * InvokeImportSettProcModel and InvokeImportSettProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.RASCmdsProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsLifecycle.Invoke,
        "ImportSettings",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Invoke-ImportSettings")]
    public class ImportSettingsCommand : RASCmdlet<InvokeImportSettProcModel, InvokeImportSettProc>
    {
        /// <summary>
        /// The empty override of ReturnObj means the model is not acted on.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
