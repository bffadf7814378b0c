/*
 * Registers Get-PubDefaultSettings with no default parameter set, through RASCmdlet with
 * GetPubDefaultSettingsProcModel and GetPubDefaultSettingsProc. The declared output is
 * PubDefaultSettings.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PublishingProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Get,
        "PubDefaultSettings",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-PubDefaultSettings")]
    [OutputType(typeof(PubDefaultSettings))]
    public class GetPubDefaultSettingsCommand : RASCmdlet<GetPubDefaultSettingsProcModel, GetPubDefaultSettingsProc>
    {
    }
}
