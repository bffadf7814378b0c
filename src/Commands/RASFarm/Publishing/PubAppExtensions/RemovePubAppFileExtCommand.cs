/*
 * Registers Remove-PubAppFileExt with ID_SET as the default parameter set. It runs over RASCmdlet
 * with RemovePubAppFileExtProc and SetPubItemExtensionProcModel, which it shares with
 * Add-PubAppFileExt.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Remove, "PubAppFileExt",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-PubAppFileExt")]
    public class RemovePubAppFileExtCommand : RASCmdlet<SetPubItemExtensionProcModel, RemovePubAppFileExtProc>
    {
        /// <summary>
        /// The override is empty, so the model is ignored.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
