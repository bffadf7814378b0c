/*
 * Defines Get-GW with no members of its own, relying on RASCmdlet with GetGWProcModel and
 * GetGWProc, defaulting to the Server parameter set, declaring GW output.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.GWProc;
using System.Management.Automation;
namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Get, "GW", DefaultParameterSetName = "Server", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Get-GW")]
    [OutputType(typeof(GW))]
    public class GetGWCommand : RASCmdlet<GetGWProcModel, GetGWProc>
    {
    }
}
