/*
 * Commands for the invitation e-mail. Its subject and body are one general settings object, read
 * and stored through GenericCmdletHelper, and the e-mail is sent through RASSession's remote
 * settings. Set reads the current settings, changes only the bound fields and writes the object
 * back.
 */
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Interface;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.InvitationEmailProc
{
    public class SetInvitationEmailSettingsProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The subject of the invitation e-mail.</para>
        /// </summary>
        [Parameter]
        public string Subject { get; set; }

        /// <summary>
        /// <para type="description">The text of the invitation e-mail.</para>
        /// </summary>
        [Parameter]
        public string Body { get; set; }
    }

    public class SendInvitationEmailProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The e-mail addresses the invitation is sent to.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0)]
        public string[] Recipients { get; set; }
    }

    /// <summary>
    /// Derives from the non-generic BaseProcess and overrides Process, so ProcessInfo reports no
    /// input model for it, and it ignores the model it is given.
    /// </summary>
    public class GetInvitationEmailSettingsProc : BaseProcess
    {
        public GetInvitationEmailSettingsProc(Context context) : base(context)
        {
        }

        protected override object Process(IInputModel model)
        {
            return Use(new GenericCmdletHelper()).GetGenObjSettings(typeof(InvitationEmailSettings), 0);
        }
    }

    public class SetInvitationEmailSettingsProc : BaseProcess<SetInvitationEmailSettingsProcModel>
    {
        public SetInvitationEmailSettingsProc(Context context) : base(context)
        {
        }

        protected override object Run(SetInvitationEmailSettingsProcModel model)
        {
            GenericCmdletHelper helper = Use(new GenericCmdletHelper());
            var settings = (InvitationEmailSettings)helper.GetGenObjSettings(typeof(InvitationEmailSettings), 0, true);
            // An unbound field keeps its stored value, and one bound as null becomes an empty
            // string.
            if (model.GetBoundParameters().Contains("Subject")) settings.Subject = model.Subject ?? "";
            if (model.GetBoundParameters().Contains("Body")) settings.Body = model.Body ?? "";
            helper.SetGenObjSettings(settings);
            return null;
        }
    }

    /// <summary>
    /// Sends the invitation e-mail through the farm's mailbox settings.
    /// </summary>
    public class SendInvitationEmailProc : BaseProcess<SendInvitationEmailProcModel>
    {
        public SendInvitationEmailProc(Context context) : base(context)
        {
        }

        protected override object Run(SendInvitationEmailProcModel model)
        {
            string error = "";
            // Recipients are joined into one string with semicolons, so the array first, second
            // becomes "first;second". On failure the call fills error, and that text goes into the
            // exception message.
            if (!RASSession.m_RemoteSettings.SendInvitationEmail(string.Join(";", model.Recipients), ref error))
            {
                throw new RASException("Failed to send invitation e-mail - " + error, ErrorCategory.InvalidResult);
            }
            return null;
        }
    }
}
