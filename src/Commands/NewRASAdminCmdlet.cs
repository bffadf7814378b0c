/*
 * Creates an administrator account from the given name and writes it to the pipeline.
 * ProcessRecord passes the name to AddAdminObj of the AdminCmdletHelper base. UpdateNewListObject
 * is the override that fills in the new RASAdmin: its enabled state, notification channel, contact
 * details and permission flags. Every permission parameter defaults to true, so without arguments
 * the new admin gets full permissions on all sites.
 */
using System;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    #region CLASS NewRASAdminCommand (Cmdlet New-RASAdminAccount)
    [OutputType(typeof(RASAdmin))]
    public class NewRASAdminCommand : AdminCmdletHelper
    {
        #region Parameters

        // Name
        [Parameter(Position = 0, Mandatory = true)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        // Email
        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Email { get; set; }

        // Mobile
        [Parameter(Mandatory = false)]
        [ValidateLength(1, 50)]
        public string Mobile { get; set; }

        // Enable Admin?
        [Parameter(Mandatory = false)]
        public bool Enable { get; set; } = true;

        // Enable Agent Admin notification channel for alerts        
        [Parameter(Mandatory = false)]
        public AdminNotify AdminNotification { get; set; } = AdminNotify.Email;
        
        // Agent Admin Privilages
        [Parameter(Mandatory = false)]
        public bool FullPermissions { get; set; } = true;
        /// <summary>
        /// The individual Allow flags below only take effect when FullPermissions is passed as
        /// false; otherwise each one is forced to true.
        /// </summary>
        [Parameter(Mandatory = false)]
        public bool AllowSiteChanges { get; set; } = true;
        [Parameter(Mandatory = false)]
        public bool AllowPublishingChanges { get; set; } = true;
        [Parameter(Mandatory = false)]
        public bool AllowConnectionChanges { get; set; } = true;
        [Parameter(Mandatory = false)]
        public bool AllowViewReporting { get; set; } = true;
        [Parameter(Mandatory = false)]
        public bool AllowViewSiteInfo { get; set; } = true;
        [Parameter(Mandatory = false)]
        public bool AllowSessionManagement { get; set; } = true;
        [Parameter(Mandatory = false)]
        public bool AllowClientManagementChanges { get; set; } = true;
        [Parameter(Mandatory = false)]
        public bool AllowPolicyChanges { get; set; } = true;
        [Parameter(Mandatory = false)]
        public bool AllowAllSites { get; set; } = true;

        /// <summary>
        /// Only the Id of each Site is used. The list is applied only when FullPermissions and
        /// AllowAllSites are both false.
        /// </summary>
        [Parameter(Mandatory = false)]
        public Site[] AllowInSite { get; set; }
        #endregion       

        #region ProcessRecord
        // ProcessRecord
        protected override void ProcessRecord()
        {
            // A null result from AddAdminObj means no object came back, and then nothing is
            // written.
            RASAdmin admin = (RASAdmin)AddAdminObj(RASObjects.Admin, Name);

            if (admin != null)
                WriteObject(admin);
        }

        /// <summary>
        /// Receives the new object by reference and always returns true. The invalid combinations
        /// handled here end the command through ThrowTerminatingError instead of returning false.
        /// </summary>
        protected override bool UpdateNewListObject(ref RASBaseObj baseObj)
        {
            RASAdmin admin = (RASAdmin)baseObj;

            admin.Enabled = Enable;
            admin.Notify = AdminNotification;
            
            //Other Settings
            if (admin.Type != AdminType.Group)
            {
                // Email and Mobile are copied only for non-Group admins and only when non-empty.
                // For a Group, passing either one stops the command.
                if (!string.IsNullOrEmpty(Email))
                    admin.Email = Email;
                if (!string.IsNullOrEmpty(Mobile))
                    admin.Mobile = Mobile;
            }
            else if (!string.IsNullOrEmpty(Mobile) || !string.IsNullOrEmpty(Email))
                // not allowed
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Group Email and Mobile cannot be added!"), string.Empty, ErrorCategory.InvalidOperation, null));

            // fullpermissions
            admin.FullPermissions = FullPermissions;
            // FullPermissions overrides the individual flags: when it is true, every Allow flag
            // and AllowAllSites are set true whatever was passed. For example, -FullPermissions
            // $true -AllowPolicyChanges $false still yields policy changes allowed.
            if (admin.FullPermissions)
            {
                admin.AllowSiteChanges = true;
                admin.AllowPublishingChanges = true;
                admin.AllowConnectionChanges = true;
                admin.AllowViewingReportingInfo = true;
                admin.AllowViewingSiteInfo = true;
                admin.AllowSessionManagement = true;
                admin.AllowClientManagementChanges = true;
                admin.AllowPolicyChanges = true;
                admin.AllowAllSites = true;
            }
            else
            {
                // Other privileges
                admin.AllowSiteChanges = AllowSiteChanges;
                admin.AllowPublishingChanges = AllowPublishingChanges;
                admin.AllowConnectionChanges = AllowConnectionChanges;
                admin.AllowViewingReportingInfo = AllowViewReporting;
                admin.AllowViewingSiteInfo = AllowViewSiteInfo;
                admin.AllowSessionManagement = AllowSessionManagement;
                admin.AllowClientManagementChanges = AllowClientManagementChanges;
                admin.AllowPolicyChanges = AllowPolicyChanges;
                admin.AllowAllSites = AllowAllSites;

                // update sites only if someone has manually added a list of sites, otherwise by default it is all sites
                if (!AllowAllSites && AllowInSite != null)
                {
                    // The site list is rebuilt from scratch from the passed Site objects. An empty
                    // -AllowInSite array leaves 0 entries and triggers the error below, while
                    // omitting the parameter leaves the list as the new object had it.
                    admin.AllowInSites.Clear();
                    foreach (Site s in AllowInSite)
                        admin.AllowInSites.Add(s.Id);

                    // do not allow permissions on no sites
                    if (admin.AllowInSites.Count == 0)
                        ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("An administrator must have permissions on one or more sites."), string.Empty, ErrorCategory.InvalidOperation, null));
                }
            }

            return true;
        }
        #endregion
    }
    #endregion
}
