/*
 * Registers Get-PubItemIcon with ID_SET as the default parameter set, over RASCmdlet with
 * GetPubItemIconProcModel and GetPubItemIconProc. It declares string as its output type.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PublishingProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Get,
        "PubItemIcon",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-PubItemIcon")]
    [OutputType(typeof(string))]
    public class GetPubItemIconCommand : RASCmdlet<GetPubItemIconProcModel, GetPubItemIconProc>
    {
    }
}
