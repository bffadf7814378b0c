using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Changes RAS farm settings.</para>
    /// <para type="description">Use this cmdlet to change RAS farm settings.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "RASFarmSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-RASFarmSettings")]
    public class SetRASFarmSettingsCommand : RASCmdlet<SetRASFarmSettingsProcModel, SetRASFarmSettingsProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
