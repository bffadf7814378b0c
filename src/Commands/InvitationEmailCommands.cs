/*
 * Defines three PowerShell cmdlets for invitation email settings: reading them, changing them and
 * sending an invitation. Each is a thin class that ties a cmdlet name and help link to a proc type
 * through RASCmdlet. The Get cmdlet names only a proc, while Set and Send also pass a model type.
 * Only the Get cmdlet declares an output type.
 */
using System.Management.Automation;

using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.InvitationEmailProc;

using PSAdmin.Helpers;

namespace PSAdmin.Commands
{
    #region Get-InvitationEmailSettings

    [Cmdlet(VerbsCommon.Get, "InvitationEmailSettings", HelpUri = Help.GetInvitationEmailSettings)]
    [OutputType(typeof(InvitationEmailSettings))]
    public class GetInvitationEmailSettingsCommand : RASCmdlet<GetInvitationEmailSettingsProc> { }

    #endregion

    #region Set-InvitationEmailSettings

    [Cmdlet(VerbsCommon.Set, "InvitationEmailSettings", HelpUri = Help.SetInvitationEmailSettings)]
    public class SetInvitationEmailSettingsCommand : RASCmdlet<SetInvitationEmailSettingsProcModel, SetInvitationEmailSettingsProc>
    {
        /// <summary>
        /// Left empty, so nothing is done with the model passed to this hook and
        /// Set-InvitationEmailSettings returns no object from it.
        /// </summary>
        protected override void ReturnObj(object model) {}
    }

    #endregion

    #region Send-InvitationEmail

    [Cmdlet(VerbsCommunications.Send, "InvitationEmail", HelpUri = Help.SendInvitationEmail)]
    public class SendInvitationEmailCommand : RASCmdlet<SendInvitationEmailProcModel, SendInvitationEmailProc>
    {
        /// <summary>
        /// Same empty hook: sending the email gives nothing back through ReturnObj.
        /// </summary>
        protected override void ReturnObj(object model) {}
    }

    #endregion
}
