/*
 * Registers Add-PubAppFileExt with ID_SET as the default parameter set. It uses RASCmdlet with
 * AddPubAppFileExtProc and SetPubItemExtensionProcModel, the same model Remove-PubAppFileExt
 * takes.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Add,
        "PubAppFileExt",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Add-PubAppFileExt")]
    public class AddPubAppFileExtCommand : RASCmdlet<SetPubItemExtensionProcModel, AddPubAppFileExtProc>
    {
        /// <summary>
        /// The empty ReturnObj override means the model is not acted on here.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
