/*
 * Defines New-GW with no members of its own, relying on RASCmdlet with NewGWProcModel and
 * NewGWProc, defaulting to the Server parameter set, declaring GW output.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.GWProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.New, "GW", DefaultParameterSetName = "Server", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#New-GW")]
    [OutputType(typeof(GW))]
    public class NewGWCommand : RASCmdlet<NewGWProcModel, NewGWProc>
    {
    }
}
