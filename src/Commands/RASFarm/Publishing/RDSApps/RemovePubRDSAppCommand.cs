/*
 * Registers Remove-PubRDSApp with ID_SET as the default parameter set. It runs over RASCmdlet with
 * RemovePubRDSAppProc and PubItemRemoveProcModel, which Remove-PubFolder, Remove-PubVDIApp and
 * Remove-PubItem also take.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PublishingProc;
using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Remove,
        "PubRDSApp",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-PubRDSApp")]
    public class RemovePubRDSAppCommand : RASCmdlet<PubItemRemoveProcModel, RemovePubRDSAppProc>
    {
        /// <summary>
        /// The empty ReturnObj override discards the model.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
