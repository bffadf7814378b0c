/*
 * Declares PowerShell cmdlets for authentication and session settings. None has logic of its own:
 * the Cmdlet attribute sets the verb-noun name and help link, and the two type arguments of
 * RASCmdlet pair a parameter model with a process.
 */
using System.Management.Automation;
using RASConnectionProc = RASAdminEngine.Processes.RASConnectionProc;
using PSAdmin.Helpers;
using PSAdmin.Attributes;

namespace PSAdmin.Commands
{
    /// <summary>
    /// CmdletAlias builds its FullName by joining the verb and the name with a hyphen, which gives
    /// "Set-RASAuthSetting", the singular form beside the plural cmdlet name.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "RASAuthSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-RASAuthSettings")]
    [CmdletAlias(VerbsCommon.Set, "RASAuthSetting")]
    [OutputType(typeof(RASAdminEngine.Core.OutputModels.RASAuthSettings))]
    public class SetRASAuthSettingsCommand : RASCmdlet<RASConnectionProc.SetRASAuthSettingsProcModel, RASConnectionProc.SetRASAuthSettingsProc>
    {
        /// <summary>
        /// With this empty override, nothing is done with the model passed to ReturnObj.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }


    [Cmdlet(VerbsCommon.Set, "RASSessionSetting", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-RASSessionSetting")]
    [OutputType(typeof(RASAdminEngine.Core.OutputModels.RASSessionSetting))]
    public class SetRASSessionSettingCommand : RASCmdlet<RASConnectionProc.SetRASSessionSettingProcModel, RASConnectionProc.SetRASSessionSettingProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }


    [Cmdlet(VerbsCommon.Get, "RASSessionSetting", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-RASSessionSetting")]
    [OutputType(typeof(RASAdminEngine.Core.OutputModels.RASSessionSetting))]
    public class GetRASSessionSettingCommand : RASCmdlet<RASConnectionProc.GetRASSessionSettingProcModel, RASConnectionProc.GetRASSessionSettingProc>
    {
    }
}
