/*
 * Defines Get-GWStatus on RASCmdlet with GetGWStatusProcModel and GetGWStatusProc, defaulting to
 * the Server parameter set and declaring GWSysInfo as output type.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.GWProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Get, "GWStatus", DefaultParameterSetName = "Server", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Get-GWStatus")]
    [OutputType(typeof(GWSysInfo))]
    public class GetGWStatusCommand : RASCmdlet<GetGWStatusProcModel, GetGWStatusProc>
    {
    }
}
