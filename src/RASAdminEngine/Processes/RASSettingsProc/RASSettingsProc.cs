/*
 * Reads and writes settings objects through GenericCmdletHelper. GetSettingsProc fetches the
 * object of type TSett and returns it, or the part Select picks. SetSettingsProc fetches it
 * locked, lets Change edit it, then saves it. Most Set processes only pick a settings type and a
 * model, leaving Change to copy bound parameters by name. The font commands edit the
 * AutoInstallFonts list through Edit, and the mailbox command maps its parameters by hand.
 * SetSettingsProc itself releases the lock only on an exception, through UnlockTable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Interface;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.RASSettingsProc
{
    /// <summary>
    /// Reads a settings object kept in a generic table and returns it (or what Select takes of it).
    /// </summary>
    public abstract class GetSettingsProc<TModel, TSett> : BaseProcess<TModel> where TModel : IInputModel where TSett : RASBaseGenericObj
    {
        protected GetSettingsProc(Context context) : base(context)
        {
        }

        protected override object Run(TModel model)
        {
            // The helper returns an object that is cast here to TSett; Select then decides what
            // the caller gets.
            return Select((TSett)Use(new GenericCmdletHelper()).GetGenObjSettings(typeof(TSett), 0));
        }

        /// <summary>
        /// Override this to return a part instead; GetRASPrintingFontProc returns only the font
        /// list.
        /// </summary>
        protected virtual object Select(TSett sett)
        {
            return sett;
        }
    }

    /// <summary>
    /// Changes a settings object kept in a generic table: reads it locked, applies Change and writes it back; on failure the lock is released.
    /// By default Change copies the parameters the user passed onto the properties of the same name.
    /// </summary>
    public abstract class SetSettingsProc<TModel, TSett> : BaseProcess<TModel> where TModel : BaseProcModel where TSett : RASBaseGenericObj
    {
        protected SetSettingsProc(Context context) : base(context)
        {
        }

        protected override object Run(TModel model)
        {
            GenericCmdletHelper helper = Use(new GenericCmdletHelper());
            TSett sett = (TSett)helper.GetGenObjSettings(typeof(TSett), 0, true);
            // Change and the save share one try. A throw from Change, such as Edit removing a font
            // that is not there, skips the save, unlocks the table and is rethrown by throw; with
            // its original stack.
            try
            {
                Change(model, sett);
                helper.SetGenObjSettings(sett);
            }
            catch
            {
                helper.UnlockTable(sett);
                throw;
            }
            return null;
        }

        protected virtual void Change(TModel model, TSett sett)
        {
            // Only bound parameters are copied, so omitted ones keep the stored value: with only
            // EnableWIA bound to false, EnableWIA changes and EnableTWAIN stays as it was. Names
            // missing on TSett are skipped by ?., while the model-side lookup assumes every bound
            // name is a property of TModel.
            foreach (string name in model.GetBoundParameters())
            {
                typeof(TSett).GetProperty(name)?.SetValue(sett, typeof(TModel).GetProperty(name).GetValue(model));
            }
        }

        /// <summary>
        /// Adds the entries not in the list yet, or removes them (each must be there).
        /// </summary>
        protected static void Edit<T>(List<T> list, IEnumerable<T> entries, bool add)
        {
            // Entries apply in order to the in-memory list, and adding skips entries already
            // present by Equals, so adding [Arial, Arial] to [Arial] changes nothing. Removing
            // [Arial, Foo] from [Arial] drops Arial, then throws for Foo; Run's catch unlocks
            // without saving, so the stored list keeps Arial. The error names a UserFilter by its
            // Account and any other entry by ToString.
            foreach (T entry in entries)
            {
                if (add && !list.Contains(entry))
                    list.Add(entry);
                else if (!add && !list.Remove(entry))
                    throw new RASException(((entry as UserFilter)?.Account ?? entry.ToString()) + " was not found in the list", ErrorCategory.ObjectNotFound);
            }
        }
    }

    public class GetRASFarmSettingsProcModel : BaseProcModel { }

    public class GetRASFarmSettingsProc : GetSettingsProc<GetRASFarmSettingsProcModel, RASFarmSettings>
    {
        public GetRASFarmSettingsProc(Context context) : base(context) { }
    }

    /// <summary>
    /// Both properties go through the default Change, which needs matching property names on
    /// RASFarmSettings; a name without a match is ignored.
    /// </summary>
    public class SetRASFarmSettingsProcModel : BaseProcModel
    {
        /// <summary><para type="description">The farm's name.</para></summary>
        [Parameter]
        public string Name { get; set; }

        /// <summary><para type="description">The direct RDP connections licensing leaves out.</para></summary>
        [Parameter]
        public string ExcludeDirectRDP { get; set; }
    }

    public class SetRASFarmSettingsProc : SetSettingsProc<SetRASFarmSettingsProcModel, RASFarmSettings>
    {
        public SetRASFarmSettingsProc(Context context) : base(context) { }
    }

    public class GetRASSystemSettingsProc : GetSettingsProc<BaseProcModel, RASSystemSettings>
    {
        public GetRASSystemSettingsProc(Context context) : base(context) { }
    }

    /// <summary>
    /// These are plain bool parameters: an omitted one is not bound, so it is not copied, even
    /// though it reads as false.
    /// </summary>
    public class SetRASSystemSettingsProcModel : BaseProcModel
    {
        /// <summary><para type="description">Take part in the customer experience program.</para></summary>
        [Parameter]
        public bool EnableCEIP { get; set; }

        /// <summary><para type="description">Check for updates.</para></summary>
        [Parameter]
        public bool CheckForUpdates { get; set; }
    }

    public class SetRASSystemSettingsProc : SetSettingsProc<SetRASSystemSettingsProcModel, RASSystemSettings>
    {
        public SetRASSystemSettingsProc(Context context) : base(context) { }
    }

    public class GetRASTurboSettingsProc : GetSettingsProc<BaseProcModel, RASTurboSettings>
    {
        public GetRASTurboSettingsProc(Context context) : base(context) { }
    }

    public class SetRASTurboSettingsProcModel : BaseProcModel
    {
        /// <summary><para type="description">Enable turbo.</para></summary>
        [Parameter]
        public bool Enabled { get; set; }
    }

    public class SetRASTurboSettingsProc : SetSettingsProc<SetRASTurboSettingsProcModel, RASTurboSettings>
    {
        public SetRASTurboSettingsProc(Context context) : base(context) { }
    }

    public class GetRASScanningSettingsProcModel : BaseProcModel { }

    public class GetRASScanningSettingsProc : GetSettingsProc<GetRASScanningSettingsProcModel, RASScanningSettings>
    {
        public GetRASScanningSettingsProc(Context context) : base(context) { }
    }

    public class SetRASScanningSettingsProcModel : BaseProcModel
    {
        /// <summary><para type="description">Redirect TWAIN scanners.</para></summary>
        [Parameter]
        public bool EnableTWAIN { get; set; }

        /// <summary><para type="description">Redirect WIA scanners.</para></summary>
        [Parameter]
        public bool EnableWIA { get; set; }
    }

    public class SetRASScanningSettingsProc : SetSettingsProc<SetRASScanningSettingsProcModel, RASScanningSettings>
    {
        public SetRASScanningSettingsProc(Context context) : base(context) { }
    }

    public class GetRASPrintingSettingsProcModel : BaseProcModel { }

    public class GetRASPrintingSettingsProc : GetSettingsProc<GetRASPrintingSettingsProcModel, RASPrintingSettings>
    {
        public GetRASPrintingSettingsProc(Context context) : base(context) { }
    }

    public class SetRASPrintingSettingsProcModel : BaseProcModel
    {
        /// <summary><para type="description">How redirected printers are named.</para></summary>
        [Parameter]
        public PrnNameFormat PrinterNameFormat { get; set; }

        /// <summary><para type="description">Leave the client's name out of printer names.</para></summary>
        [Parameter]
        public bool RemoveClientNameFromPrinterName { get; set; }

        /// <summary><para type="description">Leave the session number out of printer names.</para></summary>
        [Parameter]
        public bool RemoveSessionNumberFromPrinterName { get; set; }
    }

    public class SetRASPrintingSettingsProc : SetSettingsProc<SetRASPrintingSettingsProcModel, RASPrintingSettings>
    {
        public SetRASPrintingSettingsProc(Context context) : base(context) { }
    }

    public class GetRASPrintingFontProcModel : BaseProcModel { }

    public class GetRASPrintingFontProc : GetSettingsProc<GetRASPrintingFontProcModel, RASPrintingSettings>
    {
        public GetRASPrintingFontProc(Context context) : base(context) { }

        /// <summary>
        /// Returns only the AutoInstallFonts list, not the whole printing settings object.
        /// </summary>
        protected override object Select(RASPrintingSettings sett) { return sett.AutoInstallFonts; }
    }

    public class AddRASPrintingFontProcModel : BaseProcModel
    {
        /// <summary><para type="description">The fonts.</para></summary>
        [Parameter(Mandatory = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public string[] Font { get; set; }
    }

    public class AddRASPrintingFontProc : SetSettingsProc<AddRASPrintingFontProcModel, RASPrintingSettings>
    {
        public AddRASPrintingFontProc(Context context) : base(context) { }

        /// <summary>
        /// With add set to true, fonts already in the list are skipped, so running the command
        /// again has no further effect.
        /// </summary>
        protected override void Change(AddRASPrintingFontProcModel model, RASPrintingSettings sett) { Edit(sett.AutoInstallFonts, model.Font, true); }
    }

    public class RemoveRASPrintingFontProcModel : AddRASPrintingFontProcModel { }

    public class RemoveRASPrintingFontProc : SetSettingsProc<RemoveRASPrintingFontProcModel, RASPrintingSettings>
    {
        public RemoveRASPrintingFontProc(Context context) : base(context) { }

        /// <summary>
        /// With add set to false, every font must be in the list, or the whole change is dropped
        /// with a not-found error.
        /// </summary>
        protected override void Change(RemoveRASPrintingFontProcModel model, RASPrintingSettings sett) { Edit(sett.AutoInstallFonts, model.Font, false); }
    }

    public class GetRASMailboxSettingsProc : GetSettingsProc<BaseProcModel, RASMailboxSettings>
    {
        public GetRASMailboxSettingsProc(Context context) : base(context) { }
    }

    public class SetRASMailboxSettingsProcModel : BaseProcModel
    {
        /// <summary><para type="description">The sender's address.</para></summary>
        [Parameter]
        public string ReplyAddress { get; set; }

        /// <summary><para type="description">The SMTP server.</para></summary>
        [Parameter]
        public string Server { get; set; }

        /// <summary><para type="description">The SMTP server's port.</para></summary>
        [Parameter]
        public uint Port { get; set; }

        /// <summary><para type="description">The user the server authenticates (none: no authentication).</para></summary>
        [Parameter]
        public string AuthUser { get; set; }

        /// <summary><para type="description">The user's password.</para></summary>
        [Parameter]
        public string Password { get; set; }

        /// <summary><para type="description">Use SSL.</para></summary>
        [Parameter]
        public bool UseSSL { get; set; }

        /// <summary><para type="description">Use TLS.</para></summary>
        [Parameter]
        public bool UseTLS { get; set; }

        /// <summary><para type="description">Use TLS if the server offers it (STARTTLS).</para></summary>
        [Parameter]
        public bool UseStartTLS { get; set; }
    }

    /// <summary>
    /// Maps the cmdlet's parameters onto RASMailboxSettings: the server and port make SMTPServer ("server:port", "" with no server).
    /// </summary>
    public class SetRASMailboxSettingsProc : SetSettingsProc<SetRASMailboxSettingsProcModel, RASMailboxSettings>
    {
        public SetRASMailboxSettingsProc(Context context) : base(context) { }

        protected override void Change(SetRASMailboxSettingsProcModel model, RASMailboxSettings sett)
        {
            // Splits the stored SMTPServer at its last colon and keeps the colon with the port:
            // "host1:25" gives host "host1" and port ":25". A value with no colon is all host.
            List<string> bound = model.GetBoundParameters();
            string host = sett.SMTPServer ?? "", port = "";
            int colon = host.LastIndexOf(':');
            if (colon >= 0)
            {
                port = host.Substring(colon);
                host = host.Substring(0, colon);
            }
            // A bound Server or Port replaces only its own half: a stored "host1:25" with Port 587
            // becomes "host1:587". With an empty host the result is "", whatever the port.
            if (bound.Contains("Server")) host = model.Server;
            if (bound.Contains("Port")) port = ":" + model.Port;
            sett.SMTPServer = host.Length > 0 ? host + port : "";
            if (bound.Contains("ReplyAddress")) sett.SenderAddress = model.ReplyAddress;
            if (bound.Contains("AuthUser"))
            {
                sett.Username = model.AuthUser;
                // Binding AuthUser also sets RequireAuth, which is true for a non-empty name, so
                // passing "" turns authentication off.
                sett.RequireAuth = !string.IsNullOrEmpty(model.AuthUser);
            }
            if (bound.Contains("Password")) sett.Password = model.Password;
            // Binding any of the three recomputes UseTLS from all three, with unbound ones reading
            // false. UseSSL or UseTLS true gives Yes; otherwise UseStartTLS true gives
            // YesIfAvailable; otherwise No. So -UseStartTLS $true alone on a Yes setting yields
            // YesIfAvailable.
            if (bound.Intersect(new[] { "UseSSL", "UseTLS", "UseStartTLS" }).Any())
                sett.UseTLS = model.UseSSL || model.UseTLS ? MailboxTLS.Yes : model.UseStartTLS ? MailboxTLS.YesIfAvailable : MailboxTLS.No;
        }
    }

    public class SendTestEmailProcModel : BaseProcModel
    {
        /// <summary><para type="description">The recipient's address.</para></summary>
        [Parameter(Mandatory = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public string EmailAddress { get; set; }
    }

    public class SendTestEmailProc : BaseProcess<SendTestEmailProcModel>
    {
        public SendTestEmailProc(Context context) : base(context) { }

        protected override object Run(SendTestEmailProcModel model)
        {
            // Sends to the single address given through the helper and returns null.
            Use(new GenericCmdletHelper()).SendTestMail(model.EmailAddress);
            return null;
        }
    }
}
