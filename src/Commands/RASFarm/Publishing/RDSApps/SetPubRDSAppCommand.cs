/*
 * Registers Set-PubRDSApp with ID_SET as the default parameter set, via RASCmdlet with
 * SetPubRDSAppProcModel and SetPubRDSAppProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Set,
        "PubRDSApp",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-PubRDSApp")]
    public class SetPubRDSAppCommand : RASCmdlet<SetPubRDSAppProcModel, SetPubRDSAppProc>
    {
        /// <summary>
        /// The empty ReturnObj override means the model is not acted on.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
