/*
 * Registers New-PubRDSApp with no default parameter set, through RASCmdlet with
 * NewPubRDSAppProcModel and NewPubRDSAppProc. The output type is PubRDSApp.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Core.OutputModels;

using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.New,
        "PubRDSApp",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#New-PubRDSApp")]
    [OutputType(typeof(PubRDSApp))]
    public class NewPubRDSAppCommand : RASCmdlet<NewPubRDSAppProcModel, NewPubRDSAppProc>
    {
    }
}
