/*
 * Registers New-PubVDIApp with no default parameter set, through RASCmdlet with
 * NewPubVDIAppProcModel and NewPubVDIAppProc. The output type is PubVDIApp.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.New,
        "PubVDIApp",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#New-PubVDIApp")]
    [OutputType(typeof(PubVDIApp))]
    public class NewPubVDIAppCommand : RASCmdlet<NewPubVDIAppProcModel, NewPubVDIAppProc>
    {
    }
}
