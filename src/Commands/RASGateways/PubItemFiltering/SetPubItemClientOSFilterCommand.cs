/*
 * Registers Set-PubItemClientOSFilter with ID_SET as the default parameter set. It pairs
 * SetPubItemClientOSFilterProcModel with BaseSetPubItemFilterProc, the same proc the gateway
 * filter cmdlets use.
 */
using System.Management.Automation;

using PSAdmin.Helpers;
using RASAdminEngine.Processes.PubFilterProc;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Set, "PubItemClientOSFilter",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-PubItemClientOSFilter")]
    public class SetPubItemClientOSFilterCommand : RASCmdlet<SetPubItemClientOSFilterProcModel, BaseSetPubItemFilterProc>
    {
        /// <summary>
        /// The empty ReturnObj override means the model is not acted on.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
