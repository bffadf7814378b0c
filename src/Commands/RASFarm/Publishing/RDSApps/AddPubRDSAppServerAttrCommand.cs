/*
 * Registers Add-PubRDSAppServerAttr with no default parameter set. It is a sealed RASCmdlet that
 * pairs AddPubRDSAppServerAttrProcModel with the general BaseSetPubItemProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Add, "PubRDSAppServerAttr",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Add-PubRDSAppServerAttr")]
    public sealed class AddPubRDSAppServerAttrCommand : RASCmdlet<AddPubRDSAppServerAttrProcModel, BaseSetPubItemProc>
    {
        /// <summary>
        /// The empty override leaves the model unused.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
