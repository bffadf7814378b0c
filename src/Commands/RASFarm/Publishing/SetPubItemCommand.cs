/*
 * Registers Set-PubItem with ID_SET as the default parameter set, built on RASCmdlet with
 * SetPubItemProcModel and SetPubItemProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PublishingProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Set,
        "PubItem",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-PubItem")]
    public class SetPubItemCommand : RASCmdlet<SetPubItemProcModel, SetPubItemProc>
    {
        /// <summary>
        /// The empty ReturnObj override leaves the model unused.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
