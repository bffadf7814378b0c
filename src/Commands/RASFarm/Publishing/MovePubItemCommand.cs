/*
 * Registers Move-PubItem from class MovePubItem, with ID_SET as the default parameter set, over
 * RASCmdlet with MovePubItemProcModel and MovePubItemProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PublishingProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Move,
        "PubItem",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Move-PubItem")]
    public class MovePubItem : RASCmdlet<MovePubItemProcModel, MovePubItemProc>
    {
        /// <summary>
        /// The override is empty, so ReturnObj ignores the model.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
