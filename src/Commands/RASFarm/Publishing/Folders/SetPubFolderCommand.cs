/*
 * Registers Set-PubFolder with ID_SET as the default parameter set, as a sealed class over
 * RASCmdlet with SetPubFolderProcModel and SetPubFolderProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PubFolderProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Set,
        "PubFolder",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-PubFolder")]
    public sealed class SetPubFolderCommand : RASCmdlet<SetPubFolderProcModel, SetPubFolderProc>
    {
        /// <summary>
        /// The override is empty, so ReturnObj does nothing with the model.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
