/*
 * Defines the connection-settings commands: authentication, session timeouts, allowed client
 * devices and two-factor authentication, with add, remove and get commands for each two-factor
 * exclusion list and for the RADIUS attributes. Each process derives from GetSettingsProc or
 * SetSettingsProc with its own model and the settings type it works on. The list processes
 * override Change to call Edit on one list of TwoFactorAuthSetting, passing true to add and false
 * to remove. The list getters override Select to return that one list. The user-group processes
 * first resolve every name through IAccountManagement.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Interface;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASSettingsProc;

namespace RASAdminEngine.Processes.RASConnectionProc
{
    /// <summary>
    /// Is an empty model, because reading the authentication settings takes no parameters.
    /// </summary>
    public class GetRASAuthSettingsProcModel : BaseProcModel { }

    /// <summary>
    /// Has no Select override, unlike the list getters below, so the base's own selection from
    /// RASAuthSettings is used.
    /// </summary>
    public class GetRASAuthSettingsProc : GetSettingsProc<GetRASAuthSettingsProcModel, RASAuthSettings>
    {
        public GetRASAuthSettingsProc(Context context) : base(context) { }
    }

    /// <summary>
    /// Neither property is mandatory, so either may be left out when the command is called.
    /// </summary>
    public class SetRASAuthSettingsProcModel : BaseProcModel
    {
        /// <summary><para type="description">Authenticate users in all trusted domains.</para></summary>
        [Parameter]
        public bool AllTrustedDomains { get; set; }

        /// <summary><para type="description">The domain users are authenticated in.</para></summary>
        [Parameter]
        public string Domain { get; set; }
    }

    /// <summary>
    /// Has no Change override, so applying the model to RASAuthSettings is left entirely to
    /// SetSettingsProc.
    /// </summary>
    public class SetRASAuthSettingsProc : SetSettingsProc<SetRASAuthSettingsProcModel, RASAuthSettings>
    {
        public SetRASAuthSettingsProc(Context context) : base(context) { }
    }

    public class GetRASSessionSettingProcModel : BaseProcModel { }

    public class GetRASSessionSettingProc : GetSettingsProc<GetRASSessionSettingProcModel, RASSessionSetting>
    {
        public GetRASSessionSettingProc(Context context) : base(context) { }
    }

    /// <summary>
    /// Both timeouts are uint, so a negative value fails conversion when the parameter is bound,
    /// and no range beyond that is checked here.
    /// </summary>
    public class SetRASSessionSettingProcModel : BaseProcModel
    {
        /// <summary><para type="description">Seconds an idle session is kept.</para></summary>
        [Parameter]
        public uint SessionTimeout { get; set; }

        /// <summary><para type="description">Seconds before a disconnected session is logged off.</para></summary>
        [Parameter]
        public uint SessionLogoffTimeout { get; set; }
    }

    /// <summary>
    /// Like the other plain setters, adds nothing but the pairing of its model with
    /// RASSessionSetting.
    /// </summary>
    public class SetRASSessionSettingProc : SetSettingsProc<SetRASSessionSettingProcModel, RASSessionSetting>
    {
        public SetRASSessionSettingProc(Context context) : base(context) { }
    }

    public class GetRASAllowedDevicesSettingProcModel : BaseProcModel { }

    public class GetRASAllowedDevicesSettingProc : GetSettingsProc<GetRASAllowedDevicesSettingProcModel, RASAllowedDevicesSetting>
    {
        public GetRASAllowedDevicesSettingProc(Context context) : base(context) { }
    }

    /// <summary>
    /// All three flags are optional bools, and the model's name uses Device while the settings type
    /// uses Devices.
    /// </summary>
    public class SetRASAllowedDeviceSettingProcModel : BaseProcModel
    {
        /// <summary><para type="description">Restrict the client devices that may connect.</para></summary>
        [Parameter]
        public bool Enabled { get; set; }

        /// <summary><para type="description">Allow Windows clients.</para></summary>
        [Parameter]
        public bool AllowClientWindows { get; set; }

        /// <summary><para type="description">Allow web clients.</para></summary>
        [Parameter]
        public bool AllowClientWeb { get; set; }
    }

    public class SetRASAllowedDeviceSettingProc : SetSettingsProc<SetRASAllowedDeviceSettingProcModel, RASAllowedDevicesSetting>
    {
        public SetRASAllowedDeviceSettingProc(Context context) : base(context) { }
    }

    public class Get2FASettingProcModel : BaseProcModel { }

    public class Get2FASettingProc : GetSettingsProc<Get2FASettingProcModel, TwoFactorAuthSetting>
    {
        public Get2FASettingProc(Context context) : base(context) { }
    }

    /// <summary>
    /// Port has no ValidateRange, so values above 65535 are not refused at this level.
    /// </summary>
    public class Set2FASettingProcModel : BaseProcModel
    {
        /// <summary><para type="description">The two-factor provider (None turns two-factor authentication off).</para></summary>
        [Parameter]
        public TwoFactorAuthProvider Provider { get; set; }

        /// <summary><para type="description">The provider's server.</para></summary>
        [Parameter]
        public string Server { get; set; }

        /// <summary><para type="description">The provider's port.</para></summary>
        [Parameter]
        public uint Port { get; set; }
    }

    /// <summary>
    /// Covers the provider, server and port, while the exclusion lists and RADIUS attributes have
    /// separate add and remove processes below.
    /// </summary>
    public class Set2FASettingProc : SetSettingsProc<Set2FASettingProcModel, TwoFactorAuthSetting>
    {
        public Set2FASettingProc(Context context) : base(context) { }
    }

    /// <summary>
    /// IP is mandatory and positional, and ValidateNotNullOrEmpty on an array also refuses an empty
    /// array and null or empty elements.
    /// </summary>
    public class Add2FAExcludeIPListProcModel : BaseProcModel
    {
        /// <summary><para type="description">The IP addresses.</para></summary>
        [Parameter(Mandatory = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public string[] IP { get; set; }
    }

    /// <summary>
    /// Removal reuses the add model, so both commands take the same IP parameter with the same
    /// checks.
    /// </summary>
    public class Remove2FAExcludeIPListProcModel : Add2FAExcludeIPListProcModel { }

    public class Get2FAExcludeIPListProcModel : BaseProcModel { }

    /// <summary>
    /// Only Change is overridden; reading and storing the TwoFactorAuthSetting around it are left
    /// to SetSettingsProc.
    /// </summary>
    public class Add2FAExcludeIPListProc : SetSettingsProc<Add2FAExcludeIPListProcModel, TwoFactorAuthSetting>
    {
        public Add2FAExcludeIPListProc(Context context) : base(context) { }

        protected override void Change(Add2FAExcludeIPListProcModel model, TwoFactorAuthSetting sett) { Edit(sett.ExcludeClientIPs, model.IP, true); }
    }

    public class Remove2FAExcludeIPListProc : SetSettingsProc<Remove2FAExcludeIPListProcModel, TwoFactorAuthSetting>
    {
        public Remove2FAExcludeIPListProc(Context context) : base(context) { }

        protected override void Change(Remove2FAExcludeIPListProcModel model, TwoFactorAuthSetting sett) { Edit(sett.ExcludeClientIPs, model.IP, false); }
    }

    public class Get2FAExcludeIPListProc : GetSettingsProc<Get2FAExcludeIPListProcModel, TwoFactorAuthSetting>
    {
        public Get2FAExcludeIPListProc(Context context) : base(context) { }

        /// <summary>
        /// Client IPs are wrapped in an AllowedIPs object, whereas the gateway, MAC, user-group and
        /// RADIUS getters return their lists bare.
        /// </summary>
        protected override object Select(TwoFactorAuthSetting sett) { return new AllowedIPs { IP = sett.ExcludeClientIPs }; }
    }

    /// <summary>
    /// The gateway models reuse the client-IP model's parameter, so only the list handed to Edit
    /// tells the two apart.
    /// </summary>
    public class Add2FAExcludeGWIPProcModel : Add2FAExcludeIPListProcModel { }

    public class Remove2FAExcludeGWIPProcModel : Add2FAExcludeIPListProcModel { }

    public class Get2FAExcludeGWIPProcModel : BaseProcModel { }

    public class Add2FAExcludeGWIPProc : SetSettingsProc<Add2FAExcludeGWIPProcModel, TwoFactorAuthSetting>
    {
        public Add2FAExcludeGWIPProc(Context context) : base(context) { }

        /// <summary>
        /// Works like the client-IP add, but targets ExcludeGWIPs.
        /// </summary>
        protected override void Change(Add2FAExcludeGWIPProcModel model, TwoFactorAuthSetting sett) { Edit(sett.ExcludeGWIPs, model.IP, true); }
    }

    public class Remove2FAExcludeGWIPProc : SetSettingsProc<Remove2FAExcludeGWIPProcModel, TwoFactorAuthSetting>
    {
        public Remove2FAExcludeGWIPProc(Context context) : base(context) { }

        protected override void Change(Remove2FAExcludeGWIPProcModel model, TwoFactorAuthSetting sett) { Edit(sett.ExcludeGWIPs, model.IP, false); }
    }

    public class Get2FAExcludeGWIPProc : GetSettingsProc<Get2FAExcludeGWIPProcModel, TwoFactorAuthSetting>
    {
        public Get2FAExcludeGWIPProc(Context context) : base(context) { }

        /// <summary>
        /// Returns the gateway list itself, with no wrapper.
        /// </summary>
        protected override object Select(TwoFactorAuthSetting sett) { return sett.ExcludeGWIPs; }
    }

    /// <summary>
    /// The MAC strings are passed to Edit exactly as given, with no format check here.
    /// </summary>
    public class Add2FAExcludeMACListProcModel : BaseProcModel
    {
        /// <summary><para type="description">The MAC addresses.</para></summary>
        [Parameter(Mandatory = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public string[] MAC { get; set; }
    }

    public class Remove2FAExcludeMACListProcModel : Add2FAExcludeMACListProcModel { }

    public class Get2FAExcludeMACListProcModel : BaseProcModel { }

    public class Add2FAExcludeMACListProc : SetSettingsProc<Add2FAExcludeMACListProcModel, TwoFactorAuthSetting>
    {
        public Add2FAExcludeMACListProc(Context context) : base(context) { }

        /// <summary>
        /// Adds to ExcludeMACs; the remove process below passes the same array with false.
        /// </summary>
        protected override void Change(Add2FAExcludeMACListProcModel model, TwoFactorAuthSetting sett) { Edit(sett.ExcludeMACs, model.MAC, true); }
    }

    public class Remove2FAExcludeMACListProc : SetSettingsProc<Remove2FAExcludeMACListProcModel, TwoFactorAuthSetting>
    {
        public Remove2FAExcludeMACListProc(Context context) : base(context) { }

        protected override void Change(Remove2FAExcludeMACListProcModel model, TwoFactorAuthSetting sett) { Edit(sett.ExcludeMACs, model.MAC, false); }
    }

    public class Get2FAExcludeMACListProc : GetSettingsProc<Get2FAExcludeMACListProcModel, TwoFactorAuthSetting>
    {
        public Get2FAExcludeMACListProc(Context context) : base(context) { }

        protected override object Select(TwoFactorAuthSetting sett) { return sett.ExcludeMACs; }
    }

    /// <summary>
    /// Entries may be names or SIDs, and they are turned into UserFilter objects in
    /// UserGroupListProc.Run, not during binding.
    /// </summary>
    public class Add2FAExcludeUserGroupListProcModel : BaseProcModel
    {
        /// <summary><para type="description">The users and groups (names or SIDs).</para></summary>
        [Parameter(Mandatory = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public string[] Account { get; set; }
    }

    public class Remove2FAExcludeUserGroupListProcModel : Add2FAExcludeUserGroupListProcModel { }

    public class Get2FAExcludeUserGroupListProcModel : BaseProcModel { }

    /// <summary>
    /// Adds or removes users and groups, their names resolved through the account lookup before the settings are locked.
    /// </summary>
    public abstract class UserGroupListProc<TModel> : SetSettingsProc<TModel, TwoFactorAuthSetting> where TModel : Add2FAExcludeUserGroupListProcModel
    {
        /// <summary>
        /// Sets the direction of Edit: the add subclass passes true and the remove subclass passes
        /// false.
        /// </summary>
        private readonly bool m_Add;
        /// <summary>
        /// Run fills this before calling base.Run, and Change reads it, so Change must not run
        /// before Run has set it.
        /// </summary>
        private List<UserFilter> m_Accounts;

        protected UserGroupListProc(Context context, bool add) : base(context)
        {
            m_Add = add;
        }

        protected override object Run(TModel model)
        {
            // The account service is fetched from ProcessEngine again on every Run.
            IAccountManagement accounts = ProcessEngine.GetService<IAccountManagement>();
            m_Accounts = model.Account.Select(name =>
            {
                // These locals start empty and false, and whatever TranslateAccount leaves in them
                // is used, because its outcome is not checked.
                string sid = "", nameOnly = "", domain = "";
                bool user = false;
                accounts.TranslateAccount(name, ref sid, ref nameOnly, ref domain, ref user);
                // For domain CORP, name jdoe and user true this builds UserFilter("CORP\jdoe",
                // "User", sid); an empty domain gives "\jdoe", and a group gets "Group".
                return new UserFilter(domain + "\\" + nameOnly, user ? "User" : "Group", sid);
            }).ToList();
            // base.Run is called only after every name has been resolved, so Change sees the full
            // list of UserFilter objects.
            return base.Run(model);
        }

        /// <summary>
        /// Edits with the UserFilter objects built in Run, not the raw strings in model.Account.
        /// </summary>
        protected override void Change(TModel model, TwoFactorAuthSetting sett) { Edit(sett.ExcludeUserGroups, m_Accounts, m_Add); }
    }

    public class Add2FAExcludeUserGroupListProc : UserGroupListProc<Add2FAExcludeUserGroupListProcModel>
    {
        /// <summary>
        /// Passes true, so Edit adds the resolved accounts.
        /// </summary>
        public Add2FAExcludeUserGroupListProc(Context context) : base(context, true) { }
    }

    public class Remove2FAExcludeUserGroupListProc : UserGroupListProc<Remove2FAExcludeUserGroupListProcModel>
    {
        /// <summary>
        /// Passes false, so Edit removes the resolved accounts.
        /// </summary>
        public Remove2FAExcludeUserGroupListProc(Context context) : base(context, false) { }
    }

    public class Get2FAExcludeUserGroupListProc : GetSettingsProc<Get2FAExcludeUserGroupListProcModel, TwoFactorAuthSetting>
    {
        public Get2FAExcludeUserGroupListProc(Context context) : base(context) { }

        protected override object Select(TwoFactorAuthSetting sett) { return sett.ExcludeUserGroups; }
    }

    /// <summary>
    /// Each element must bind as a RadiusAttrInfo, not a string, and an empty array or a null
    /// element is refused.
    /// </summary>
    public class Add2FARadiusAttrProcModel : BaseProcModel
    {
        /// <summary><para type="description">The RADIUS attributes (Name and Value each).</para></summary>
        [Parameter(Mandatory = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public RadiusAttrInfo[] Attribute { get; set; }
    }

    public class Remove2FARadiusAttrProcModel : Add2FARadiusAttrProcModel { }

    public class Get2FARadiusAttrProcModel : BaseProcModel { }

    public class Add2FARadiusAttrProc : SetSettingsProc<Add2FARadiusAttrProcModel, TwoFactorAuthSetting>
    {
        public Add2FARadiusAttrProc(Context context) : base(context) { }

        /// <summary>
        /// Adds the given attributes to RadiusAttributes; the remove process below passes false
        /// instead.
        /// </summary>
        protected override void Change(Add2FARadiusAttrProcModel model, TwoFactorAuthSetting sett) { Edit(sett.RadiusAttributes, model.Attribute, true); }
    }

    public class Remove2FARadiusAttrProc : SetSettingsProc<Remove2FARadiusAttrProcModel, TwoFactorAuthSetting>
    {
        public Remove2FARadiusAttrProc(Context context) : base(context) { }

        protected override void Change(Remove2FARadiusAttrProcModel model, TwoFactorAuthSetting sett) { Edit(sett.RadiusAttributes, model.Attribute, false); }
    }

    public class Get2FARadiusAttrProc : GetSettingsProc<Get2FARadiusAttrProcModel, TwoFactorAuthSetting>
    {
        public Get2FARadiusAttrProc(Context context) : base(context) { }

        /// <summary>
        /// Returns the RADIUS attribute list as stored, with no wrapper.
        /// </summary>
        protected override object Select(TwoFactorAuthSetting sett) { return sett.RadiusAttributes; }
    }
}
