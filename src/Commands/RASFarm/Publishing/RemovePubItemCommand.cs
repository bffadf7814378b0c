/*
 * Registers Remove-PubItem with ID_SET as the default parameter set. It runs over RASCmdlet with
 * RemovePubItemProc and PubItemRemoveProcModel, the model shared with the folder, RDS and VDI
 * removal cmdlets.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PublishingProc;

namespace PSAdmin.Commands
{
    /// <summary>
    /// Removes a published item from the publishing list.
    /// </summary>
    [Cmdlet(
        VerbsCommon.Remove,
        "PubItem",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-PubItem")]
    public class RemovePubItemCommand : RASCmdlet<PubItemRemoveProcModel, RemovePubItemProc>
    {
        /// <summary>
        /// The empty body replaces the inherited ReturnObj, so the model it receives is not used
        /// here.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
