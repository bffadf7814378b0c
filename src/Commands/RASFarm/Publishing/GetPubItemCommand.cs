/*
 * Registers Get-PubItem with NAME_SET as the default parameter set, built on RASCmdlet with
 * GetPubItemProcModel and GetPubItemProc. The output type is PubItem.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PublishingProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Get,
        "PubItem",
        DefaultParameterSetName = NAME_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-PubItem")]
    [OutputType(typeof(PubItem))]
    public class GetPubItemCommand : RASCmdlet<GetPubItemProcModel, GetPubItemProc>
    {
    }
}
