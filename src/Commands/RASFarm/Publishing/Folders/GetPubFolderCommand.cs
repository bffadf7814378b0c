/*
 * Registers Get-PubFolder with NAME_SET as the default parameter set, using RASCmdlet with
 * GetPubFolderProc and PubItemGetProcModel. That model is also used by Get-PubRDSApp and
 * Get-PubVDIApp, and the output type is PubFolder.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PublishingProc;
using RASAdminEngine.Processes.PubFolderProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Get,
        "PubFolder",
        DefaultParameterSetName = NAME_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-PubFolder")]
    [OutputType(typeof(PubFolder))]
    public class GetPubFolderCommand : RASCmdlet<PubItemGetProcModel, GetPubFolderProc>
    {
    }
}
