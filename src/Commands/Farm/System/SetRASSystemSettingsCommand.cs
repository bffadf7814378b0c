using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Change system settings.</para>
    /// <para type="description">Use this cmdlet to change system settings.</para>
    /// <now>v168</now>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "RASSystemSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-RASSystemSettings")]
    public class SetRASSystemSettingsCommand : RASCmdlet<SetRASSystemSettingsProcModel, SetRASSystemSettingsProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
