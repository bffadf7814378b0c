/*
 * Registers Add-PubItemGWFilter with ID_SET as the default parameter set. It pairs
 * AddPubItemGWFilterProcModel with BaseSetPubItemFilterProc, the proc also used by the Remove and
 * Set filter cmdlets.
 */
using System.Management.Automation;

using PSAdmin.Helpers;
using RASAdminEngine.Processes.PubFilterProc;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Add, "PubItemGWFilter",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Add-PubItemGWFilter")]
    public class AddPubItemGWFilterCommand : RASCmdlet<AddPubItemGWFilterProcModel, BaseSetPubItemFilterProc>
    {
        /// <summary>
        /// The empty ReturnObj override leaves the model unused.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
