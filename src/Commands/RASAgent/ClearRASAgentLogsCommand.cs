/*
 * Registers Invoke-ClearRASAgentLogs, whose noun differs from the class name, with the literal
 * "Server" as the default parameter set. Processing comes from RASCmdlet with
 * BaseRASAgentLogProcModel and ClearRASAgentLogProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.RASAgentProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsLifecycle.Invoke,
        "ClearRASAgentLogs",
        DefaultParameterSetName = "Server",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Invoke-ClearRASAgentLogs")]
    public class ClearRASAgentLogsCommand : RASCmdlet<BaseRASAgentLogProcModel, ClearRASAgentLogProc>
    {
        /// <summary>
        /// The override is empty, so ReturnObj ignores its model.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
