using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Change the turbo settings.</para>
    /// <para type="description">Use this cmdlet to change the turbo settings.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "RASTurboSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-RASTurboSettings")]
    public class SetRASTurboSettingsCommand : RASCmdlet<SetRASTurboSettingsProcModel, SetRASTurboSettingsProc>
    {
        /// <summary>
        /// Overrides function to do not return any values
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }

    }
}
