using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Change printing settings.</para>
    /// <para type="description">Use this cmdlet to change printing settings.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "RASPrintingSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-RASPrintingSettings")]
    public class SetRASPrintingSettingsCommand : RASCmdlet<SetRASPrintingSettingsProcModel, SetRASPrintingSettingsProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
