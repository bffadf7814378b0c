/*
 * Registers Remove-PubItemGWFilter with ID_SET as the default parameter set. It pairs
 * RemovePubItemGWFilterProcModel with BaseSetPubItemFilterProc, which it shares with the Add and
 * Set filter cmdlets.
 */
using System.Management.Automation;

using PSAdmin.Helpers;
using RASAdminEngine.Processes.PubFilterProc;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Remove, "PubItemGWFilter",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-PubItemGWFilter")]
    public class RemovePubItemGWFilterCommand : RASCmdlet<RemovePubItemGWFilterProcModel, BaseSetPubItemFilterProc>
    {
        /// <summary>
        /// The override is empty, so the model is ignored.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
