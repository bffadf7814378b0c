/*
 * Registers Set-PubVDIApp with ID_SET as the default parameter set, via RASCmdlet with
 * SetPubVDIAppProcModel and SetPubVDIAppProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Set,
        "PubVDIApp",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-PubVDIApp")]
    public class SetPubVDIAppCommand : RASCmdlet<SetPubVDIAppProcModel, SetPubVDIAppProc>
    {
        /// <summary>
        /// The override is empty, so the model is not acted on.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
