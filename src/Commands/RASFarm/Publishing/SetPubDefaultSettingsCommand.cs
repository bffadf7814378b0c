/*
 * Registers Set-PubDefaultSettings with no default parameter set. All processing goes through
 * RASCmdlet with SetPubDefaultSettingsProcModel and SetPubDefaultSettingsProc, and no output type
 * is declared.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PublishingProc;
using RASAdminEngine.Processes.RASCmdsProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Set,
        "PubDefaultSettings",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-PubDefaultSettings")]
    public class SetPubDefaultSettingsCommand : RASCmdlet<SetPubDefaultSettingsProcModel, SetPubDefaultSettingsProc>
    {
        /// <summary>
        /// The override is empty, so ReturnObj ignores the model.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
