using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Change the 2FA authentication property.</para>
    /// <para type="description">Use this cmdlet to change the 2FA authentication property.</para>
    /// <now>v167</now>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "2FASetting", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-2FASetting", DefaultParameterSetName = "Deepnet")]
    [OutputType(typeof(TwoFactorAuthSetting))]
    public class Set2FASettingCommand : RASCmdlet<Set2FASettingProcModel, Set2FASettingProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }

    }
}
