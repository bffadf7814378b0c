/*
 * Updates an existing administrator account selected by name, by Id, or as a piped RASAdmin.
 * ProcessRecord first rejects a call that changes nothing, then hands the target to
 * UpdateAdminObjByName or UpdateAdminObjByID of the AdminCmdletHelper base. UpdateRASObjectEntries
 * is the override that receives the RASAdmin by reference and changes only the fields whose
 * parameters were given. Giving a Group admin email or mobile, or a UserGroup admin permission
 * changes, ends the command with a terminating error.
 */
using System;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    #region CLASS SetRASAdminCommand (Cmdlet Set-RASAdminAccount)
    public class SetRASAdminCommand : AdminCmdletHelper
    {
        #region Parameters

        /* SetName Parameter */
        [Parameter(ParameterSetName = "Name", Mandatory = false, Position = 0)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        /* SetId Parameter */
        [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
        [ValidateRange(1, uint.MaxValue)]
        public uint Id { get; set; }

        /* SetInputObject Parameter */
        [Parameter(ParameterSetName = "InputObject", Mandatory = true,   
            ValueFromPipeline = true, Position = 0)]
        public RASAdmin InputObject { get; set; }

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
        public bool? Enable { get; set; }

        /* Enable Agent Admin notification channel for alerts */        
        [Parameter(Mandatory = false)]
        public AdminNotify? AdminNotification { get; set; }

        // Agent Admin Privilages
        [Parameter(Mandatory = false)]
        public bool? FullPermissions { get; set; }
        /// <summary>
        /// Each flag is nullable with no default, so null leaves the stored value. Any value given
        /// is ignored while the admin ends up with full permissions.
        /// </summary>
        [Parameter(Mandatory = false)]
        public bool? AllowSiteChanges { get; set; } 
        [Parameter(Mandatory = false)]
        public bool? AllowPublishingChanges { get; set; } 
        [Parameter(Mandatory = false)]
        public bool? AllowConnectionChanges { get; set; } 
        [Parameter(Mandatory = false)]
        public bool? AllowViewReporting { get; set; } 
        [Parameter(Mandatory = false)]
        public bool? AllowViewSiteInfo { get; set; } 
        [Parameter(Mandatory = false)]
        public bool? AllowSessionManagement { get; set; } 
        [Parameter(Mandatory = false)]
        public bool? AllowClientManagementChanges { get; set; } 
        [Parameter(Mandatory = false)]
        public bool? AllowPolicyChanges { get; set; }
        [Parameter(Mandatory = false)]
        public bool? AllowAllSites { get; set; }

        /// <summary>
        /// Only the Id of each Site is stored. The list replaces the admin's sites only if the
        /// admin, after this update, does not allow all sites.
        /// </summary>
        [Parameter(Mandatory = false)]
        public Site[] AllowInSite { get; set; }
        #endregion

        #region ProcessRecord
        protected override void ProcessRecord()
        {
            RASAdmin adminToBeUpdated = null;

            // Name, Id and InputObject are not counted here. A call giving only -Id 5 therefore
            // stops with "Missing parameters" before any lookup.
            if (Enable == null &&
                AdminNotification == null &&
                FullPermissions == null &&
                AllowSiteChanges == null &&
                AllowPublishingChanges == null &&
                AllowConnectionChanges == null &&
                AllowViewReporting == null &&
                AllowViewSiteInfo == null &&
                AllowSessionManagement == null &&
                AllowClientManagementChanges == null &&
                AllowPolicyChanges == null &&
                AllowAllSites == null &&
                AllowInSite == null &&
                string.IsNullOrEmpty(Mobile) &&
                string.IsNullOrEmpty(Email)
                )
                ThrowTerminatingError(new ErrorRecord(
                    new InvalidOperationException("Missing parameters"), string.Empty, 
                    ErrorCategory.InvalidOperation, null));

            // Piped objects are resolved again by their Id, the same way as the Id set.
            switch (ParameterSetName)
            {
                case "Name":
                    adminToBeUpdated = (RASAdmin)UpdateAdminObjByName(RASObjects.Admin, Name, true);
                    break;
                case "Id":
                    adminToBeUpdated = (RASAdmin)UpdateAdminObjByID(RASObjects.Admin, Id, true);
                    break;
                case "InputObject":
                    adminToBeUpdated = (RASAdmin)UpdateAdminObjByID(RASObjects.Admin, InputObject.Id, true);
                    break;
                default:
                    throw new ArgumentException("Bad ParameterSet Name");   
            }

            // The warning is written only when a UserGroup admin is being enabled; disabling, or
            // any other type, passes silently.
            if (adminToBeUpdated.Type == AdminType.UserGroup && Enable != null && (bool)Enable == true)
                 WriteWarning("Although this Admin has been enabled, this setting is dependent on its parent group.");
        }
        /// <summary>
        /// Works on the object passed by reference; if the cast yields null, nothing is changed.
        /// </summary>
        protected override void UpdateRASObjectEntries(ref RASBaseObj baseObj)
        {
            RASAdmin admin = (RASAdmin)baseObj;

            if (admin != null)
            {
                // update all the contact settings
                if (Enable != null)
                    admin.Enabled = (bool)Enable;

                // Notify, like Enabled above, is changed for every admin type, Group and UserGroup
                // included.
                if (AdminNotification != null)
                    admin.Notify = (AdminNotify)AdminNotification;
                // contact settings
                if (admin.Type != AdminType.Group)
                {
                    // For a Group, a non-empty Email or Mobile is refused. For other types, each
                    // is replaced only when non-empty, so an empty value keeps the stored one.
                    if (!string.IsNullOrEmpty(Email))
                        admin.Email = Email;
                    if (!string.IsNullOrEmpty(Mobile))
                        admin.Mobile = Mobile;
                }
                else if (!string.IsNullOrEmpty(Mobile) || !string.IsNullOrEmpty(Email))
                    ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Group Email and Mobile cannot be updated!"), string.Empty, ErrorCategory.InvalidOperation, null));

                // permissions
                if (admin.Type != AdminType.UserGroup)
                {
                    // Permission changes are allowed for every type except UserGroup. For a
                    // UserGroup, any permission parameter leads to the error branch at the end.
                    if (FullPermissions != null)
                        admin.FullPermissions = (bool)FullPermissions;


                    // The test uses the admin's resulting FullPermissions, not the parameter, so
                    // an admin that already has full permissions keeps every flag true. For
                    // example, -AllowPolicyChanges $false alone has no effect unless
                    // -FullPermissions $false is passed as well.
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
                        // With full permissions off, each flag given replaces its counterpart and
                        // the rest keep their stored values.
                        if (AllowSiteChanges != null)
                            admin.AllowSiteChanges = (bool)AllowSiteChanges;
                        if (AllowPublishingChanges != null)
                            admin.AllowPublishingChanges = (bool)AllowPublishingChanges;
                        if (AllowConnectionChanges != null)
                            admin.AllowConnectionChanges = (bool)AllowConnectionChanges;
                        if (AllowViewReporting != null)
                            admin.AllowViewingReportingInfo = (bool)AllowViewReporting;
                        if (AllowViewSiteInfo != null)
                            admin.AllowViewingSiteInfo = (bool)AllowViewSiteInfo;
                        if (AllowSessionManagement != null)
                            admin.AllowSessionManagement = (bool)AllowSessionManagement;
                        if (AllowClientManagementChanges != null)
                            admin.AllowClientManagementChanges = (bool)AllowClientManagementChanges;
                        if (AllowPolicyChanges != null)
                            admin.AllowPolicyChanges = (bool)AllowPolicyChanges;
                        if (AllowAllSites != null)
                            admin.AllowAllSites = (bool)AllowAllSites;

                        // update sites only if someone has manually added a list of sites, otherwise by default it is all sites
                        if (!admin.AllowAllSites && AllowInSite != null)
                        {   
                            // Reached when the admin, after the flags above, does not allow all
                            // sites, so an admin already limited to some sites can have its list
                            // replaced by -AllowInSite alone. The list is cleared and rebuilt from
                            // the Site Ids, and an empty array leaves 0 sites and ends the
                            // command.
                            admin.AllowInSites.Clear();
                            foreach (Site s in AllowInSite)
                                admin.AllowInSites.Add(s.Id);

                            // do not allow permissions on no sites
                            if (admin.AllowInSites.Count == 0)
                                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("An administrator must have permissions on one or more sites."), string.Empty, ErrorCategory.InvalidOperation, null));
                        }
                    }
                }
                else if (FullPermissions != null || AllowSiteChanges != null || AllowPublishingChanges != null ||
                                      AllowConnectionChanges != null || AllowViewReporting != null || AllowViewSiteInfo != null ||
                                      AllowSessionManagement != null || AllowClientManagementChanges != null || AllowPolicyChanges != null ||
                                      AllowAllSites != null || AllowInSite != null)
                    ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("UserGroup Permissions cannot be updated!"), string.Empty, ErrorCategory.InvalidOperation, null));
            }            
        }
        #endregion
    }
    #endregion SetRASAdminCommand
}
