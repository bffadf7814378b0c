/*
 * Registers Set-PubRDSAppServerAttr with ID_SET as the default parameter set. It is a sealed
 * RASCmdlet that pairs SetPubRDSAppServerAttrProcModel with BaseSetPubItemProc, the same proc the
 * Add and Remove server-attribute cmdlets use.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Set, "PubRDSAppServerAttr",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-PubRDSAppServerAttr")]
    [OutputType(typeof(PubRDSApp))]
    public sealed class SetPubRDSAppServerAttrCommand : RASCmdlet<SetPubRDSAppServerAttrProcModel, BaseSetPubItemProc>
    {
        /// <summary>
        /// The OutputType attribute is metadata only, and this empty override does nothing with the
        /// model it receives.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
