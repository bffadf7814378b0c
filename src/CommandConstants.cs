/*
 * Defines compile-time string constants for the cmdlets in two static classes, Constants (partial)
 * and Help. Every help constant is a const built by concatenating a private HelpBase prefix with
 * an anchor of the cmdlet's verb-noun name. The full string is therefore fixed at compile time and
 * can serve as an attribute argument. Each class keeps its own HelpBase, so a change to the prefix
 * has to be made in both places.
 */
namespace PSAdmin
{
    /// <summary>
    /// Command nouns, parameter-set names and help links of the cmdlets.
    /// </summary>
    public static partial class Constants
    {
        /// <summary>
        /// Visible only inside Constants. It ends with the fragment marker, so each HelpUri below
        /// appends just the anchor name.
        /// </summary>
        private const string HelpBase = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#";

        /// <summary>
        /// Values are bare nouns with no verb. The constant names end in either CommandName or
        /// CommandNameString, but both kinds hold the same sort of plain noun.
        /// </summary>
        public const string ApplyCommandName = "Apply";
        public const string LicenseActivateCommandName = "LicenseActivate";
        public const string LicenseDeactivateCommandName = "LicenseDeactivate";
        public const string LicenseInfoCommandName = "LicenseInfo";
        public const string PACommandNameString = "PA";
        public const string PAPriorityCommandName = "PAPriority";
        /// <summary>
        /// The constant is called PAPromoteCommandName, but its value is the longer
        /// PAPromoteToMaster.
        /// </summary>
        public const string PAPromoteCommandName = "PAPromoteToMaster";
        public const string PAStatusCommandName = "PAStatus";
        public const string RASSessionCommandNameString = "RASSession";
        public const string RASVersionCommandName = "RASVersion";
        public const string RDSCommandNameString = "RDS";
        public const string RDSDefaultsCommandName = "RDSDefaultSettings";
        public const string RDSGroupCommandNameString = "RDSGroup";
        public const string RDSGroupMemberCommandNameString = "RDSGroupMember";
        /// <summary>
        /// Some noun values themselves end in Cmd, as here and in RDSSessionCommandName.
        /// </summary>
        public const string RDSProcessCommandName = "RDSProcessCmd";
        public const string RDSScheduleCommandName = "RDSSchedule";
        public const string RDSScheduleDisableCommandName = "RDSScheduleDisable";
        public const string RDSScheduleMessageCommandName = "RDSScheduleMessage";
        public const string RDSScheduleRebootCommandName = "RDSScheduleReboot";
        public const string RDSSessionCommandName = "RDSSessionCmd";
        public const string RDSStatusCommandName = "RDSStatus";
        /// <summary>
        /// The value is SupportRequest without the Send verb, even though the constant name starts
        /// with Send.
        /// </summary>
        public const string SendSupportRequestCommandNameString = "SupportRequest";

        /// <summary>
        /// Several constants below share one value, such as Id, Server or Name. PowerShell only
        /// requires parameter-set names to be distinct within one cmdlet, so equal values on
        /// different constants do not clash. The two sets used by one cmdlet must still differ, as
        /// PAByIdParameterSet (Id) and PAByServerParameterSet (Server) do.
        /// </summary>
        public const string NewRASSessionByCredentialsSet = "Credentials";
        public const string PAByIdParameterSet = "Id";
        public const string PAByServerParameterSet = "Server";
        public const string RDSByIdParameterSet = "Id";
        public const string RDSByServerParameterSet = "Server";
        public const string RDSGroupByIdParameterSet = "Id";
        public const string RDSGroupByNameParameterSet = "Name";
        public const string RDSScheduleByIdParameterSet = "Id";
        public const string RDSScheduleByNameParameterSet = "Name";
        /// <summary>
        /// Its value is RDSScheduleId rather than Id, so it stays distinct from
        /// RDSScheduleByIdParameterSet if both appear on one cmdlet.
        /// </summary>
        public const string RDSScheduleMessageByRDSScheduleIdParameterSet = "RDSScheduleId";
        public const string RDSStatusByIdParameterSet = "Id";
        public const string RDSStatusByServerParameterSet = "Server";
        public const string RDSTargetIdsParameterSet = "RDSTargetIds";

        /// <summary>
        /// Each anchor is the full cmdlet name; for example, AddRDSGroupMemberHelpUri ends in
        /// #Add-RDSGroupMember.
        /// </summary>
        public const string AddRDSGroupMemberHelpUri = HelpBase + "Add-RDSGroupMember";
        public const string AddRDSScheduleMessageHelpUri = HelpBase + "Add-RDSScheduleMessage";
        /// <summary>
        /// The anchor carries a verb the noun constant lacks: ApplyCommandName is Apply, while this
        /// ends in Invoke-Apply.
        /// </summary>
        public const string ApplyHelpUri = HelpBase + "Invoke-Apply";
        public const string GetPAHelpUri = HelpBase + "Get-PA";
        public const string GetPAStatusHelpUri = HelpBase + "Get-PAStatus";
        public const string GetRDSGroupHelpUri = HelpBase + "Get-RDSGroup";
        public const string GetRDSGroupMemberHelpUri = HelpBase + "Get-RDSGroupMember";
        public const string GetRDSHelpUri = HelpBase + "Get-RDS";
        public const string GetRDSScheduleDisableHelpUri = HelpBase + "Get-RDSScheduleDisable";
        public const string GetRDSScheduleHelpUri = HelpBase + "Get-RDSSchedule";
        public const string GetRDSScheduleMessageHelpUri = HelpBase + "Get-RDSScheduleMessage";
        public const string GetRDSScheduleRebootHelpUri = HelpBase + "Get-RDSScheduleReboot";
        /// <summary>
        /// The anchor uses the full PAPromoteToMaster noun, matching PAPromoteCommandName's value
        /// rather than its shorter name.
        /// </summary>
        public const string InvokePAPromoteToMasterHelpUri = HelpBase + "Invoke-PAPromoteToMaster";
        /// <summary>
        /// The anchors keep the Cmd ending of the noun, as in Invoke-RDSProcessCmd and
        /// Invoke-RDSSessionCmd.
        /// </summary>
        public const string InvokeRDSProcessHelpUri = HelpBase + "Invoke-RDSProcessCmd";
        public const string InvokeRDSSessionHelpUri = HelpBase + "Invoke-RDSSessionCmd";
        public const string LicenseActivateHelpUri = HelpBase + "Invoke-LicenseActivate";
        public const string LicenseDeactivateHelpUri = HelpBase + "Invoke-LicenseDeactivate";
        /// <summary>
        /// LicenseInfo is paired with Get, while the activate and deactivate anchors above use
        /// Invoke.
        /// </summary>
        public const string LicenseInfoHelpUri = HelpBase + "Get-LicenseInfo";
        public const string NewPAHelpUri = HelpBase + "New-PA";
        public const string NewRASSessionHelpUri = HelpBase + "New-RASSession";
        public const string NewRDSGroupHelpUri = HelpBase + "New-RDSGroup";
        public const string NewRDSHelpUri = HelpBase + "New-RDS";
        public const string NewRDSScheduleDisableHelpUri = HelpBase + "New-RDSScheduleDisable";
        public const string NewRDSScheduleRebootHelpUri = HelpBase + "New-RDSScheduleReboot";
        /// <summary>
        /// RASVersionCommandName's noun paired with the Get verb.
        /// </summary>
        public const string RASVersionHelpUri = HelpBase + "Get-RASVersion";
        public const string RDSStatusHelpUri = HelpBase + "Get-RDSStatus";
        public const string RemovePAHelpUri = HelpBase + "Remove-PA";
        public const string RemoveRDSGroupHelpUri = HelpBase + "Remove-RDSGroup";
        public const string RemoveRDSGroupMemberHelpUri = HelpBase + "Remove-RDSGroupMember";
        public const string RemoveRDSHelpUri = HelpBase + "Remove-RDS";
        public const string RemoveRDSScheduleDisableHelpUri = HelpBase + "Remove-RDSScheduleDisable";
        public const string RemoveRDSScheduleHelpUri = HelpBase + "Remove-RDSSchedule";
        public const string RemoveRDSScheduleMessageHelpUri = HelpBase + "Remove-RDSScheduleMessage";
        public const string RemoveRDSScheduleRebootHelpUri = HelpBase + "Remove-RDSScheduleReboot";
        /// <summary>
        /// The anchor is Send-SupportRequest, while SendSupportRequestCommandNameString holds only
        /// SupportRequest.
        /// </summary>
        public const string SendSupportRequestHelpUri = HelpBase + "Send-SupportRequest";
        public const string SetPAHelpUri = HelpBase + "Set-PA";
        public const string SetPAPriorityHelpUri = HelpBase + "Set-PAPriority";
        public const string SetRDSGroupHelpUri = HelpBase + "Set-RDSGroup";
        public const string SetRDSHelpUri = HelpBase + "Set-RDS";
        public const string SetRDSScheduleDisableHelpUri = HelpBase + "Set-RDSScheduleDisable";
        public const string SetRDSScheduleMessageHelpUri = HelpBase + "Set-RDSScheduleMessage";
        public const string SetRDSScheduleRebootHelpUri = HelpBase + "Set-RDSScheduleReboot";
    }

    /// <summary>
    /// Help links of the cmdlets.
    /// </summary>
    public static class Help
    {
        /// <summary>
        /// A separate private prefix with the same text as the one in Constants. The two are not
        /// linked, so editing one leaves the other unchanged.
        /// </summary>
        private const string HelpBase = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#";

        /// <summary>
        /// Constants in this class drop the HelpUri suffix and are named after the cmdlet without
        /// its dash. AddPubItemClientFilter, for example, ends in #Add-PubItemClientFilter.
        /// </summary>
        public const string AddPubItemClientFilter = HelpBase + "Add-PubItemClientFilter";
        public const string AddPubItemIPFilter = HelpBase + "Add-PubItemIPFilter";
        public const string AddPubItemMACFilter = HelpBase + "Add-PubItemMACFilter";
        public const string AddPubItemUserFilter = HelpBase + "Add-PubItemUserFilter";
        /// <summary>
        /// The verb is part of each constant name here, so the Get, Set, New, Add and Remove forms
        /// of one noun are separate constants.
        /// </summary>
        public const string GetInvitationEmailSettings = HelpBase + "Get-InvitationEmailSettings";
        public const string GetPubItemClientFilter = HelpBase + "Get-PubItemClientFilter";
        public const string GetPubItemIPFilter = HelpBase + "Get-PubItemIPFilter";
        public const string GetPubItemMACFilter = HelpBase + "Get-PubItemMACFilter";
        public const string GetPubItemUserFilter = HelpBase + "Get-PubItemUserFilter";
        public const string GetPubRDSDesktop = HelpBase + "Get-PubRDSDesktop";
        public const string GetPubVDIDesktop = HelpBase + "Get-PubVDIDesktop";
        public const string GetRASNotification = HelpBase + "Get-RASNotification";
        public const string GetRASNotificationDefaults = HelpBase + "Get-RASNotificationDefaults";
        public const string GetRASNotificationEvent = HelpBase + "Get-RASNotificationEvent";
        public const string GetRASNotificationResource = HelpBase + "Get-RASNotificationResource";
        public const string GetRASNotificationScript = HelpBase + "Get-RASNotificationScript";
        public const string NewPubRDSDesktop = HelpBase + "New-PubRDSDesktop";
        public const string NewPubVDIDesktop = HelpBase + "New-PubVDIDesktop";
        public const string NewRASNotificationEvent = HelpBase + "New-RASNotificationEvent";
        public const string NewRASNotificationResource = HelpBase + "New-RASNotificationResource";
        public const string NewRASNotificationScript = HelpBase + "New-RASNotificationScript";
        public const string RemovePubItemClientFilter = HelpBase + "Remove-PubItemClientFilter";
        public const string RemovePubItemIPFilter = HelpBase + "Remove-PubItemIPFilter";
        public const string RemovePubItemMACFilter = HelpBase + "Remove-PubItemMACFilter";
        public const string RemovePubItemUserFilter = HelpBase + "Remove-PubItemUserFilter";
        public const string RemovePubRDSDesktop = HelpBase + "Remove-PubRDSDesktop";
        public const string RemovePubVDIDesktop = HelpBase + "Remove-PubVDIDesktop";
        public const string RemoveRASNotification = HelpBase + "Remove-RASNotification";
        public const string RemoveRASNotificationEvent = HelpBase + "Remove-RASNotificationEvent";
        public const string RemoveRASNotificationResource = HelpBase + "Remove-RASNotificationResource";
        public const string RemoveRASNotificationScript = HelpBase + "Remove-RASNotificationScript";
        /// <summary>
        /// The only constant in this class with the Send verb.
        /// </summary>
        public const string SendInvitationEmail = HelpBase + "Send-InvitationEmail";
        public const string SetInvitationEmailSettings = HelpBase + "Set-InvitationEmailSettings";
        public const string SetPubItemClientFilter = HelpBase + "Set-PubItemClientFilter";
        public const string SetPubItemIPFilter = HelpBase + "Set-PubItemIPFilter";
        public const string SetPubItemMACFilter = HelpBase + "Set-PubItemMACFilter";
        public const string SetPubItemUserFilter = HelpBase + "Set-PubItemUserFilter";
        public const string SetPubRDSDesktop = HelpBase + "Set-PubRDSDesktop";
        public const string SetPubVDIDesktop = HelpBase + "Set-PubVDIDesktop";
        /// <summary>
        /// Notification defaults have only Get and Set anchors, with no New or Remove.
        /// </summary>
        public const string SetRASNotificationDefaults = HelpBase + "Set-RASNotificationDefaults";
        public const string SetRASNotificationEvent = HelpBase + "Set-RASNotificationEvent";
        public const string SetRASNotificationResource = HelpBase + "Set-RASNotificationResource";
        public const string SetRASNotificationScript = HelpBase + "Set-RASNotificationScript";
    }
}
