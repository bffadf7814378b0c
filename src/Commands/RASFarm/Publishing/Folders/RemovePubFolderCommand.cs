/*
 * Registers Remove-PubFolder with ID_SET as the default parameter set. It uses RASCmdlet with
 * RemovePubFolderProc and PubItemRemoveProcModel, which Remove-PubRDSApp, Remove-PubVDIApp and
 * Remove-PubItem also take.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PublishingProc;
using RASAdminEngine.Processes.PubFolderProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Remove,
        "PubFolder",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-PubFolder")]
    public class RemovePubFolderCommand : RASCmdlet<PubItemRemoveProcModel, RemovePubFolderProc>
    {
        /// <summary>
        /// The empty ReturnObj override discards the model.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
