/*
 * Registers Get-RASAgent from a class named GetRASAgentInfoCommand, with the literal "ServerType"
 * as the default parameter set. All behaviour is inherited from RASCmdlet with
 * GetRASAgentProcModel and GetRASAgentProc, and the declared output is RASAgentInfo.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASAgentProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Get,
        "RASAgent",
        DefaultParameterSetName = "ServerType",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-RASAgent")]
    [OutputType(typeof(RASAgentInfo))]
    public class GetRASAgentInfoCommand : RASCmdlet<GetRASAgentProcModel, GetRASAgentProc>
    {
    }
}
