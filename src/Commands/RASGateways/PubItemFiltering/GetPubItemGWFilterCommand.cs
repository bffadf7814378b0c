/*
 * Registers Get-PubItemGWFilter with ID_SET as the default parameter set, over RASCmdlet with
 * GetPubItemGWFilterProcModel and GetPubItemGWFilterProc. It declares string[] as its output type.
 */
using System.Management.Automation;

using PSAdmin.Helpers;
using RASAdminEngine.Processes.PubFilterProc;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Get, "PubItemGWFilter",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-PubItemGWFilter")]
    [OutputType(typeof(string[]))]
    public class GetPubItemGWFilterCommand : RASCmdlet<GetPubItemGWFilterProcModel, GetPubItemGWFilterProc>
    {
    }
}
