using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Get 2FA authentication information.</para>
    /// <para type="description">Use this cmdlet to get 2FA authentication information.</para>
    /// <now>v167</now>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "2FASetting", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-2FASetting")]
    [OutputType(typeof(TwoFactorAuthSetting))]
    public class Get2FASettingCommand : RASCmdlet<Get2FASettingProcModel, Get2FASettingProc>
    {
    }
}
