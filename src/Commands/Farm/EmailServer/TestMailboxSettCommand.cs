using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Send a test email.</para>
    /// <para type="description">Use this cmdlet to send a test email by using current email server settings.</para>
    /// </summary>
    /// <example>
    ///     <para>Send-TestEmail contact@contoso.com</para>
    ///     <para>Send a test email to recepient address "contact@contoso.com"</para>
    /// </example>
    [Cmdlet(VerbsCommunications.Send, "TestEmail", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Send-TestEmail")]
    public class TestMailboxSettCommand : RASCmdlet<SendTestEmailProcModel, SendTestEmailProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
