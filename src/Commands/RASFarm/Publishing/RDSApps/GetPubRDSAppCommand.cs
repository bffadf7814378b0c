/*
 * Registers Get-PubRDSApp with NAME_SET as the default parameter set. It uses RASCmdlet with
 * GetPubRDSAppProc and PubItemGetProcModel, which Get-PubFolder and Get-PubVDIApp also use, and
 * the declared output is PubRDSApp.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PublishingProc;
using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Get,
        "PubRDSApp",
        DefaultParameterSetName = NAME_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-PubRDSApp")]
    [OutputType(typeof(PubRDSApp))]
    public class GetPubRDSAppCommand : RASCmdlet<PubItemGetProcModel, GetPubRDSAppProc>
    {
    }
}
