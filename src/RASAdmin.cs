/*
 * Holds one administrator account with its contact details, type, notification setting, permission
 * flags and allowed sites, and maps them to and from the database XML. During load, a user-group
 * admin can have Enabled forced to false from a separately fetched admin record. Value comparison
 * and hashing cover all these fields, and treat the allowed-site list as a set.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

namespace PSAdmin
{
    public class RASAdmin : RASBaseObj
    {
        /// <summary>
        /// AllowInSites starts as an empty list so that the set operations in CompareToValues and
        /// GetHashCode work on an object that has never been loaded.
        /// </summary>
        public RASAdmin()
        {
            AllowInSites = new List<uint>();            
        }

        #region Properties

        public string Name
        {
            get { return m_Name; }
            internal set { m_Name = value; }
        }

        public AdminType Type { get; internal set; }
        public AdminNotify Notify { get; internal set; }
        public bool Enabled { get; internal set; }
        public string Email { get; internal set; }
        public string Mobile { get; internal set; }
        public string GroupName { get; set; }
        internal string SID { get; set; }

        #region Permissions

        public bool FullPermissions { get; internal set; }
        public bool AllowSiteChanges { get; internal set; }

        public bool AllowConnectionChanges { get; internal set; }

        public bool AllowSessionManagement { get; internal set; }

        public bool AllowClientManagementChanges { get; internal set; }

        public bool AllowViewingReportingInfo { get; internal set; }

        public bool AllowViewingSiteInfo { get; internal set; }

        public bool AllowPublishingChanges { get; internal set; }

        public bool AllowPolicyChanges { get; internal set; }

        public bool AllowAllSites { get; internal set; }

        public List<uint> AllowInSites { get; internal set; }

        #endregion

        #endregion


        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.Admin;
        }

        internal override string GetObjectTableDesc()
        {
            return "RAS Admin";
        }

        internal override void LoadDefaultSetings()
        {
            // Nothing default yet for the admin object
        }

        /// <summary>
        /// Each call maps a property to an XML element, with the second name given where it differs
        /// from the property name (e.g. Name is stored as "AdminName"). bLoad picks the direction:
        /// true reads into the object, false writes out.
        /// </summary>
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Name", "AdminName");
            RASSerialize.Property(this, bLoad, ref parentNode, "SID");
            RASSerialize.Property(this, bLoad, ref parentNode, "Email");
            RASSerialize.Property(this, bLoad, ref parentNode, "Mobile");
            RASSerialize.Property(this, bLoad, ref parentNode, "Enabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "GroupName");
            RASSerialize.Property(this, bLoad, ref parentNode, "Type", "AdminType");
            RASSerialize.Property(this, bLoad, ref parentNode, "Notify", "NotifySystem");

            // "//permissions" is an XPath search from the document root, not only under
            // parentNode. Without such a node every permission flag and AllowInSites is skipped.
            XmlNode permissionNode = parentNode.SelectSingleNode("//permissions");
            if (permissionNode != null)
            {
                RASSerialize.Property(this, bLoad, ref permissionNode, "FullPermissions", "full");
                RASSerialize.Property(this, bLoad, ref permissionNode, "AllowSiteChanges", "farm");
                RASSerialize.Property(this, bLoad, ref permissionNode, "AllowConnectionChanges", "connection");
                RASSerialize.Property(this, bLoad, ref permissionNode, "AllowSessionManagement", "sessions_mgmnt");
                RASSerialize.Property(this, bLoad, ref permissionNode, "AllowClientManagementChanges", "client_mgmnt");
                RASSerialize.Property(this, bLoad, ref permissionNode, "AllowViewingReportingInfo", "reporting");
                RASSerialize.Property(this, bLoad, ref permissionNode, "AllowPublishingChanges", "publishing");
                RASSerialize.Property(this, bLoad, ref permissionNode, "AllowPolicyChanges", "policies");
                RASSerialize.Property(this, bLoad, ref permissionNode, "AllowViewingSiteInfo", "siteinf");
                RASSerialize.Property(this, bLoad, ref permissionNode, "AllowAllSites", "allsites");
                RASSerialize.List(this, bLoad, ref permissionNode, "AllowInSites", "site/site0000/site", 1);
            }

            // Only on load and only for user-group admins. GroupName must be set at this point,
            // since IndexOf is called on it.
            if (bLoad && Type == AdminType.UserGroup)
            {
                // Must obtain its state from the DB
                string sName = null;
                int ndx = GroupName.IndexOf('@');
                if (ndx != -1)
                {
                    sName = GroupName.Substring(0, ndx);
                }
                else
                {
                    sName = GroupName;
                }

                // This lookup goes through a new AdminCmdletHelper, so loading one group admin
                // makes another admin query.
                RASAdmin adminObj = (RASAdmin)new AdminCmdletHelper().GetAdminObjByName(RASObjects.Admin, sName, false);

                if (adminObj != null && !adminObj.Enabled)
                {
                    // Only set 'Enabled' to false based on 'adminObj' since its state reflects
                    // whether it should be 'Disabled'. Leave it's final value to be seen in
                    // the RASAdmin object
                    Enabled = adminObj.Enabled;
                }
            }
        }

        #region Compare

        /// <summary>
        /// Compares in a fixed order: the base values first, then each field, returning the first
        /// non-zero result. Null strings compare as empty, and a non-RASAdmin other gives -1.
        /// String fields use string.CompareTo, which follows the current culture.
        /// </summary>
        protected override int CompareToValues(RASBaseObj other)
        {
            int valueCompare = base.CompareToValues(other);
            if (valueCompare != 0)
            {
                return valueCompare;
            }

            if (!(other is RASAdmin))
            {
                return -1;
            }

            RASAdmin casted = (RASAdmin)other;

            string emailStr = Email ?? string.Empty;
            string casted_emailStr = casted.Email ?? string.Empty;
            valueCompare = emailStr.CompareTo(casted_emailStr);
            if (valueCompare != 0)
            {
                return valueCompare;
            }

            string mobileStr = Mobile ?? string.Empty;
            string casted_mobileStr = casted.Mobile ?? string.Empty;
            valueCompare = mobileStr.CompareTo(casted_mobileStr);
            if (valueCompare != 0)
            {
                return valueCompare;
            }

            string sidStr = SID ?? string.Empty;
            string casted_sidStr = casted.SID ?? string.Empty;
            valueCompare = sidStr.CompareTo(casted_sidStr);
            if (valueCompare != 0)
            {
                return valueCompare;
            }

            string groupNameStr = GroupName ?? string.Empty;
            string casted_groupNameStr = casted.GroupName ?? string.Empty;
            valueCompare = groupNameStr.CompareTo(casted_groupNameStr);
            if (valueCompare != 0)
            {
                return valueCompare;
            }

            valueCompare = Type.CompareTo(casted.Type);
            if (valueCompare != 0)
            {
                return valueCompare;
            }


            valueCompare = Notify.CompareTo(casted.Notify);
            if (valueCompare != 0)
            {
                return valueCompare;
            }


            valueCompare = Enabled.CompareTo(casted.Enabled);
            if (valueCompare != 0)
            {
                return valueCompare;
            }


            valueCompare = FullPermissions.CompareTo(casted.FullPermissions);
            if (valueCompare != 0)
            {
                return valueCompare;
            }


            valueCompare = AllowSiteChanges.CompareTo(casted.AllowSiteChanges);
            if (valueCompare != 0)
            {
                return valueCompare;
            }


            valueCompare = AllowConnectionChanges.CompareTo(casted.AllowConnectionChanges);
            if (valueCompare != 0)
            {
                return valueCompare;
            }


            valueCompare = AllowSessionManagement.CompareTo(casted.AllowSessionManagement);
            if (valueCompare != 0)
            {
                return valueCompare;
            }


            valueCompare = AllowClientManagementChanges.CompareTo(casted.AllowClientManagementChanges);
            if (valueCompare != 0)
            {
                return valueCompare;
            }


            valueCompare = AllowViewingReportingInfo.CompareTo(casted.AllowViewingReportingInfo);
            if (valueCompare != 0)
            {
                return valueCompare;
            }


            valueCompare = AllowViewingSiteInfo.CompareTo(casted.AllowViewingSiteInfo);
            if (valueCompare != 0)
            {
                return valueCompare;
            }


            valueCompare = AllowPublishingChanges.CompareTo(casted.AllowPublishingChanges);
            if (valueCompare != 0)
            {
                return valueCompare;
            }


            valueCompare = AllowPolicyChanges.CompareTo(casted.AllowPolicyChanges);
            if (valueCompare != 0)
            {
                return valueCompare;
            }

            // The symmetric difference ignores order and duplicates. For example, {1,2} and
            // {2,1,1} give no difference and comparison moves on, while {1} and {1,3} give {3} and
            // return -1.
            var AllowInSites_comparison = AllowInSites.Except(casted.AllowInSites).Concat(casted.AllowInSites.Except(AllowInSites));
            if (AllowInSites_comparison != null && AllowInSites_comparison.Count() > 0)
            {
                return -1;
            }

            valueCompare = AllowAllSites.CompareTo(casted.AllowAllSites);
            return valueCompare;
        }

        public override int GetHashCode()
        {
            string emailStr = Email ?? string.Empty;
            string mobileStr = Mobile ?? string.Empty;
            string sidStr = SID ?? string.Empty;
            string groupNameStr = GroupName ?? string.Empty;


            // AllowInSites adds only the count of its distinct ids to the hash. This keeps lists
            // that the comparison treats as equal on the same hash.
            return base.GetHashCode() ^ emailStr.GetHashCode() ^ mobileStr.GetHashCode() ^ sidStr.GetHashCode() ^ groupNameStr.GetHashCode() ^ Enabled.GetHashCode() ^ Type.GetHashCode() ^ Notify.GetHashCode() ^ FullPermissions.GetHashCode() ^ AllowAllSites.GetHashCode() ^ AllowInSites.Distinct().Count().GetHashCode() ^ AllowPolicyChanges.GetHashCode() ^ AllowPublishingChanges.GetHashCode() ^ AllowViewingSiteInfo.GetHashCode() ^ AllowViewingReportingInfo.GetHashCode() ^ AllowClientManagementChanges.GetHashCode() ^ AllowSessionManagement.GetHashCode() ^ AllowConnectionChanges.GetHashCode() ^ AllowSiteChanges.GetHashCode();
        }

        #endregion
    }
}
