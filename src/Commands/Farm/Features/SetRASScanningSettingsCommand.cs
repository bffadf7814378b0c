using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Change scanning settings.</para>
    /// <para type="description">Use this cmdlet to change scanning settings.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "RASScanningSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-RASScanningSettings")]
    public class SetRASScanningSettingsCommand : RASCmdlet<SetRASScanningSettingsProcModel, SetRASScanningSettingsProc>
    {
        /// <summary>
        /// Overrides function to do not return any values
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
