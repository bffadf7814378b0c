/*
 * Defines Get-RASLBSettings with no members of its own, relying on RASCmdlet with
 * GetRASLBSettingsProcModel and GetRASLBSettingsProc, declaring RASLBSettings output.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASLBSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Get", "RASLBSettings", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Get-RASLBSettings")]
    [OutputType(typeof(RASLBSettings))]
    public class GetRASLBSettingsCommand : RASCmdlet<GetRASLBSettingsProcModel, GetRASLBSettingsProc>
    {
    }
}
