/*
 * Defines Get-GWDefaultSettings, whose noun differs from the class name, on RASCmdlet with
 * GetGWDefaultsProcModel and GetGWDefaultsProc, declaring GWDefaultSiteSettings output.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.GWProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Get, "GWDefaultSettings", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Get-GWDefaultSettings")]
    [OutputType(typeof(GWDefaultSiteSettings))]
    public class GetGWDefaultsCommand : RASCmdlet<GetGWDefaultsProcModel, GetGWDefaultsProc>
    {
    }
}
