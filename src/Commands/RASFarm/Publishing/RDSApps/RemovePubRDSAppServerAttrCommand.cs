/*
 * Registers Remove-PubRDSAppServerAttr with no default parameter set. It is a sealed RASCmdlet
 * that pairs RemovePubRDSAppServerAttrProcModel with BaseSetPubItemProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Remove, "PubRDSAppServerAttr",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-PubRDSAppServerAttr")]
    public sealed class RemovePubRDSAppServerAttrCommand : RASCmdlet<RemovePubRDSAppServerAttrProcModel, BaseSetPubItemProc>
    {
        /// <summary>
        /// The override is empty, so the model is ignored.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
