/*
 * Registers Get-PubVDIApp with NAME_SET as the default parameter set. It uses RASCmdlet with
 * GetPubVDIAppProc and PubItemGetProcModel, which Get-PubFolder and Get-PubRDSApp also use, and
 * the declared output is PubVDIApp.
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
        "PubVDIApp",
        DefaultParameterSetName = NAME_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-PubVDIApp")]
    [OutputType(typeof(PubVDIApp))]
    public class GetPubVDIAppCommand : RASCmdlet<PubItemGetProcModel, GetPubVDIAppProc>
    {
    }
}
