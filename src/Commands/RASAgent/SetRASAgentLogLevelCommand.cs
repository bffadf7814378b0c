/*
 * Registers Set-RASAgentLogLevel with default parameter set "Server", through RASCmdlet with
 * SetRASAgentLogLevelProcModel and SetRASAgentLogLevelProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.RASAgentProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Set,
        "RASAgentLogLevel",
        DefaultParameterSetName = "Server",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-RASAgentLogLevel")]
    public class SetRASAgentLogLevelCommand : RASCmdlet<SetRASAgentLogLevelProcModel, SetRASAgentLogLevelProc>
    {
        /// <summary>
        /// The override has an empty body, so nothing is done with the model it receives.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
