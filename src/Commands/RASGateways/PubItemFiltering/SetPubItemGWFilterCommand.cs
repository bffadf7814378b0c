/*
 * Registers Set-PubItemGWFilter with ID_SET as the default parameter set. It pairs
 * SetPubItemGWFilterProcModel with the shared BaseSetPubItemFilterProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;
using RASAdminEngine.Processes.PubFilterProc;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Set, "PubItemGWFilter",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-PubItemGWFilter")]
    public class SetPubItemGWFilterCommand : RASCmdlet<SetPubItemGWFilterProcModel, BaseSetPubItemFilterProc>
    {
        /// <summary>
        /// The empty override leaves the model unused.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
