/*
 * Registers New-PubFolder with no default parameter set, through RASCmdlet with
 * NewPubFolderProcModel and NewPubFolderProc. The declared output is PubFolder.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PubFolderProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.New,
        "PubFolder",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#New-PubFolder")]
    [OutputType(typeof(PubFolder))]
    public class NewPubFolderCommand : RASCmdlet<NewPubFolderProcModel, NewPubFolderProc>
    {
    }
}
