/*
 * Registers Update-RASAgent with default parameter set "Server". It runs over RASCmdlet with
 * UpdateRASAgentProc and ExecuteRASAgentProcModel, a model type shared with Remove-RASAgent.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.RASAgentProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsData.Update,
        "RASAgent",
        DefaultParameterSetName = "Server",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Update-RASAgent")]
    public class UpdateRASAgentCommand : RASCmdlet<ExecuteRASAgentProcModel, UpdateRASAgentProc>
    {
        /// <summary>
        /// The empty ReturnObj override means the model is ignored.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
