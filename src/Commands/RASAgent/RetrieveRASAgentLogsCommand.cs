/*
 * Registers Invoke-RetrieveRASAgentLogs with default parameter set "Server", built on RASCmdlet
 * with RetrieveRASAgentLogProcModel and RetrieveRASAgentLogProc. OutputType lists both string and
 * string[] as possible results.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.RASAgentProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsLifecycle.Invoke,
        "RetrieveRASAgentLogs",
        DefaultParameterSetName = "Server",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Invoke-RetrieveRASAgentLogs")]
    [OutputType(typeof(string), typeof(string[]))]
    public class RetrieveRASAgentLogsCommand : RASCmdlet<RetrieveRASAgentLogProcModel, RetrieveRASAgentLogProc>
    {
    }
}
