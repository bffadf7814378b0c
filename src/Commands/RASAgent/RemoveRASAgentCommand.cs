/*
 * Registers Remove-RASAgent with default parameter set "Server". It uses RASCmdlet with
 * RemoveRASAgentProc and ExecuteRASAgentProcModel, the same model type Update-RASAgent takes.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.RASAgentProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
         VerbsCommon.Remove,
         "RASAgent",
         DefaultParameterSetName = "Server",
         HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-RASAgent")]
    public class RemoveRASAgentCommand : RASCmdlet<ExecuteRASAgentProcModel, RemoveRASAgentProc>
    {
        /// <summary>
        /// The empty ReturnObj override leaves the model unused.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
