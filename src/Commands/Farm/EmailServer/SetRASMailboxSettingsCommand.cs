using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Changes email server settings.</para>
    /// <para type="description">Use this cmdlet to change email server settings.</para>
    /// </summary>
    /// <example>
    ///     <para>Set-RASMailboxSettings -ReplyAddress "no-reply@contoso.com" -Server "EXCH03.contoso.com" -Port 25 -AuthUser PSAdmin@contoso.com -Password "pass" -UseSSL $false -UseTLS $false -UseStartTLS $true</para>
    ///     <para>Set Email server settings</para>
    /// </example>
    [Cmdlet(VerbsCommon.Set, "RASMailboxSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-RASMailboxSettings")]
    public class SetRASMailboxSettingsCommand : RASCmdlet<SetRASMailboxSettingsProcModel, SetRASMailboxSettingsProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }

    }
}
