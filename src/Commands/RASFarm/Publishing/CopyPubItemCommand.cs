/*
 * Registers Copy-PubItem from class CopyPubItem, which lacks the Command suffix, with ID_SET as
 * the default parameter set. It is built on RASCmdlet with CopyPubItemProcModel and
 * CopyPubItemProc, and the declared output is PubItem.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PublishingProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Copy,
        "PubItem",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Copy-PubItem")]
    [OutputType(typeof(PubItem))]
    public class CopyPubItem : RASCmdlet<CopyPubItemProcModel, CopyPubItemProc>
    {
    }
}
