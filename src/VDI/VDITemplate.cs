/*
 * Defines the VDI template model, its site-level settings and its license key entries, each saving
 * and loading itself to an XML node through RASSerialize. VDITemplate's Serialize maps properties
 * to short element names, reads or writes a SysPrep block, and on load derives ComputerName.
 * Passwords travel as encrypted bytes produced and read through RASSession.m_RemoteSettings, which
 * must be set before GetEncPassword or SetDomainOU run. SetDomainOU queries Active Directory with
 * the template's administrator account to resolve DomainOrgUnit. CompareToValues and GetHashCode
 * define value equality over the same fields, with license keys compared as sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.DirectoryServices;

namespace PSAdmin
{
    public class VDITemplate : RASBaseObj
    {
        /// <summary>
        /// If unit test is enabled, create a fake template so unit test can always work as
        /// unit test is trying to create a VDI host and a VDI guest
        /// </summary>
        internal const string FakeUnitTestName = "FAKE_VDI_TEMPLATE";

        #region Public properties

        /// <summary>
        /// Name and SiteId read and write m_Name and m_SiteId, which come from RASBaseObj rather
        /// than this class.
        /// </summary>
        public string Name { get { return m_Name; } internal set { m_Name = value; } }

        public uint SiteId { get { return m_SiteId; } set { m_SiteId = value; } }

        public bool Enabled { get; internal set; }

        public uint VDIHostId { get; internal set; }

        public uint MaxGuests { get; internal set; }

        public uint PreCreatedGuests { get; internal set; }

        /// <summary>
        /// Duration holds seconds and integer division truncates, so 90 gives 1 and 3600 gives 60;
        /// comparison and hashing use this minute value.
        /// </summary>
        public uint UnusedGuestDurationMins { get { return Duration / 60; } }

        /// <summary>
        /// The current running VDI Guest VM UID
        /// </summary>
        public string VDIGuestId { get; internal set; }

        public string PhysicalHostId { get; internal set; }

        public string PhysicalHostName { get; internal set; }

        public string FolderId { get; internal set; }

        public string FolderName { get; internal set; }

        public string SubFolderName { get; internal set; }

        public string GuestNamePrefix { get; internal set; }

        public string PoolId { get; internal set; }

        public string PoolName { get; internal set; }

        public bool LinkedClone { get; internal set; }

        public bool UseDefAgentSettings { get; internal set; }

        public bool DeleteUnusedGuests { get; internal set; }

        /// <summary>
        /// Windows Sysprep props 
        /// </summary>
        public bool IsMAK { get; internal set; }

        /// <summary>
        /// Set to an empty list by the constructor; Serialize, comparison and hashing enumerate it
        /// directly, so it must not be replaced with null.
        /// </summary>
        public List<VDITemplateLicKey> LicKeys { get; internal set; }

        public bool IsRASPrep { get; internal set; }

        public string ComputerName { get; internal set; }

        public string OwnerName { get; internal set; }

        public string Organization { get; internal set; }

        public string Administrator { get; internal set; }

        public string Domain { get; internal set; }

        public string DomainOrgUnit { get; internal set; }
        #endregion

        #region Internal properties

        /// <summary>
        /// x64
        /// </summary>
        internal bool x64 { get; set; }

        /// <summary>
        /// OSMajorVersion
        /// </summary>
        internal uint OSMajorVersion { get; set; }

        /// <summary>
        /// This, PassUnicode, UniqKey and both password arrays are serialized but left out of
        /// CompareToValues and GetHashCode, so templates differing only in them compare equal.
        /// </summary>
        internal string SnapshotForLinkedClone { get; set; }

        /// <summary>
        /// Passed along with the stored domain password text when GetDomainPassword decrypts it.
        /// </summary>
        internal bool PassUnicode { get; set; }

        internal uint UniqKey { get; set; }

        internal uint Duration { get; set; }

        #endregion

        #region Private properties

        /// <summary>
        /// Encrypted password text as UTF-8 bytes, as produced by GetEncPassword; an empty array
        /// means nothing is stored and the element is skipped on save.
        /// </summary>
        internal byte[] DomainPassword { get; set; }

        internal byte[] AdminPassword { get; set; }
        #endregion

        #region Construction

        public VDITemplate()
            : base()
        {
            LicKeys = new List<VDITemplateLicKey>();
        }
        #endregion

        #region RASBaseObj inherited members
        /// <summary>
        /// Identifies the table this object belongs to through the RASObjects value for VDI
        /// templates.
        /// </summary>
        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.VDITemplate;
        }

        internal override string GetObjectTableDesc()
        {
            return "RAS VDI Template";
        }

        /// <summary>
        /// Nothing to set up here; properties keep their type defaults until Serialize loads them.
        /// </summary>
        internal override void LoadDefaultSetings()
        {
        }

        /// <summary>
        /// Save/Load the SSM config to/from xml node
        /// </summary>
        /// <param name="bLoad">True: load config - false: save config.</param>
        /// <param name="parentNode">Root xml node.</param>
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
           
            // Each call maps a property, named by string, to an XML element, using the second name
            // when one is given; renaming a property requires updating the matching string here.
            RASSerialize.Property(this, bLoad, ref parentNode, "Name", "Name");
            RASSerialize.Property(this, bLoad, ref parentNode, "SiteId", "SiteID");
            RASSerialize.Property(this, bLoad, ref parentNode, "Enabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "GuestNamePrefix", "GstName");
            RASSerialize.Property(this, bLoad, ref parentNode, "FolderId", "FldrID");
            RASSerialize.Property(this, bLoad, ref parentNode, "FolderName", "FldrName");
            RASSerialize.Property(this, bLoad, ref parentNode, "SubFolderName", "SbFldrName");
            RASSerialize.Property(this, bLoad, ref parentNode, "PhysicalHostId", "PHostID");
            RASSerialize.Property(this, bLoad, ref parentNode, "PhysicalHostName", "PHostName");
            RASSerialize.Property(this, bLoad, ref parentNode, "PoolId", "PoolID");
            RASSerialize.Property(this, bLoad, ref parentNode, "PoolName", "PoolName");
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIHostId", "HstID");
            RASSerialize.Property(this, bLoad, ref parentNode, "UseDefAgentSettings", "UseDefAgentSett");
            RASSerialize.Property(this, bLoad, ref parentNode, "LinkedClone");
            RASSerialize.Property(this, bLoad, ref parentNode, "DeleteUnusedGuests", "DelGsts");
            RASSerialize.Property(this, bLoad, ref parentNode, "MaxGuests", "MaxGsts");
            RASSerialize.Property(this, bLoad, ref parentNode, "PreCreatedGuests", "MaxPreGsts");
            RASSerialize.Property(this, bLoad, ref parentNode, "Duration", "Dur");
            RASSerialize.Property(this, bLoad, ref parentNode, "x64");
            RASSerialize.Property(this, bLoad, ref parentNode, "OSMajorVersion", "OSMajVer");
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIGuestId", "ProvID");
            RASSerialize.Property(this, bLoad, ref parentNode, "SnapshotForLinkedClone");
            RASSerialize.Property(this, bLoad, ref parentNode, "UniqKey");

            // The leading // makes XPath search from the document root, so this finds the first
            // SysPrep element anywhere in the owning document, not only beneath parentNode;
            // without one, every Sysprep property, passwords included, is skipped in both
            // directions.
            XmlNode WindowsPrepNode = parentNode.SelectSingleNode(@"//SysPrep");
            if (WindowsPrepNode != null)
            {
                RASSerialize.Property(this, bLoad, ref WindowsPrepNode, "IsMAK");
                RASSerialize.Property(this, bLoad, ref WindowsPrepNode, "IsRASPrep", "RASprep");
                RASSerialize.Property(this, bLoad, ref WindowsPrepNode, "ComputerName");
                RASSerialize.Property(this, bLoad, ref WindowsPrepNode, "OwnerName", "Owner");
                RASSerialize.Property(this, bLoad, ref WindowsPrepNode, "Organization", "Org");
                RASSerialize.Property(this, bLoad, ref WindowsPrepNode, "Administrator", "DomAdminUser");
                RASSerialize.Property(this, bLoad, ref WindowsPrepNode, "Domain", "DomOrWkgrp");
                RASSerialize.Property(this, bLoad, ref WindowsPrepNode, "DomainOrgUnit", "DomOU");
                RASSerialize.Property(this, bLoad, ref WindowsPrepNode, "PassUnicode");
                RASSerialize.List(this, bLoad, ref WindowsPrepNode, "LicKeys", "LicKeys/item_0000", 1);
                if(bLoad) //generate dynamic value
                {
                    // An empty name or the bare %ID% token becomes the guest prefix followed by
                    // %ID%, so prefix "VM-" yields "VM-%ID%"; GuestNamePrefix is loaded earlier in
                    // this method, which is why this step must stay after the main properties.
                    if(string.IsNullOrEmpty(ComputerName) || ComputerName.Equals("%ID%"))
                    {
                        ComputerName = GuestNamePrefix +"%ID%";
                    }
                }

                if (!bLoad)
                {
                    // Only nonempty password arrays are written, so an unset password adds no
                    // element to the saved XML.
                    if (AdminPassword.Length != 0)
                        RASSerialize.Property(this, bLoad, ref WindowsPrepNode, "AdminPassword", "Password_Admin");
                    if (DomainPassword.Length != 0)
                        RASSerialize.Property(this, bLoad, ref WindowsPrepNode, "DomainPassword", "Password_Dom");
                }
                else// when load
                {
                    try
                    {
                        // If either password element cannot be deserialized, both arrays are reset
                        // to empty, even when the admin password had already loaded.
                        RASSerialize.Property(this, bLoad, ref WindowsPrepNode, "AdminPassword", "Password_Admin");
                        RASSerialize.Property(this, bLoad, ref WindowsPrepNode, "DomainPassword", "Password_Dom");
                    }
                    catch (System.Runtime.Serialization.SerializationException)
                    {
                        DomainPassword = new byte[0];
                        AdminPassword = new byte[0];
                    }

                }
            }
        }

        /// <summary>
        /// Set the domain OU information when a domain has changed
        /// </summary>
        internal bool SetDomainOU(string domain, string targetOU, out string error)
        {
            error = "";

            if (String.IsNullOrEmpty(targetOU))
            {
                error = "Target OU information is missing.";
                return false;
            }

            try
            {
                string password = GetDomainPassword();
                using DirectoryEntry adRoot = new DirectoryEntry("LDAP://" + domain + "/" + targetOU,
                                                  Administrator, password);

                if (adRoot == null)
                {
                    error = "Failed to get Target OU from Active Directory. Please check domain settings.";
                    return false;
                }
                
                using DirectorySearcher adSearcher = new DirectorySearcher(adRoot, "(objectCategory=organizationalUnit)");

                // DirectoryEntry binds lazily, so a bad path or bad credentials usually surface
                // here as an exception caught below; the default subtree search can return the
                // target OU itself or one beneath it.
                SearchResult OU = adSearcher.FindOne();

                if (OU != null && !String.IsNullOrEmpty(OU.Path))
                {
                    DomainOrgUnit = OU.Path.Substring("LDAP://".Length); //get rid from LDAP:// 

                    return true;//successed
                }
            }
            catch (Exception e)
            {
                error = "Failed to get Target OU from Active Directory. " + e.Message;
                return false;
            }

            // Reached when no OU was found or the match had an empty path; DomainOrgUnit is left
            // unchanged.
            error = "Failed to find specified Target OU from Active Directory.";

            return false;

        }


        #endregion

        /// <summary>
        /// Turns a SecureString into the stored encrypted form: the plain text and its length go to
        /// EncryptTemplatePassStr, which fills EncStr, and the result is returned as UTF-8 bytes
        /// for AdminPassword or DomainPassword.
        /// </summary>
        internal byte[] GetEncPassword(System.Security.SecureString NewPassword)
        {
            string UnencString = RASSession.SecureStringToString(NewPassword);
            string EncStr = "";
            uint PassLen = (uint)UnencString.Length;

            RASSession.m_RemoteSettings.EncryptTemplatePassStr(UnencString, ref EncStr, ref PassLen);

            return Encoding.UTF8.GetBytes(EncStr);
        }

        /// <summary>
        /// Reverses GetEncPassword for DomainPassword: decodes the bytes as UTF-8 and decrypts them
        /// with the PassUnicode flag, returning plain text for the directory bind.
        /// </summary>
        private string GetDomainPassword()
        {
            string password = "";
            string DomPassword = System.Text.Encoding.UTF8.GetString(DomainPassword);

            RASSession.m_RemoteSettings.DecriptTemplatePassStr(DomPassword, PassUnicode, ref password);

            return password;
        }


        #region Operators
        /// <summary>
        /// Returns the first nonzero result in a fixed order: base values, then strings with null
        /// treated as empty, then counts, flags, license keys, architecture, OS version and
        /// Enabled.
        /// </summary>
        protected override int CompareToValues(RASBaseObj other)
        {
            int cmpValue;

            // base class compare 
            cmpValue = base.CompareToValues(other);
            if (cmpValue != 0)
                return cmpValue;

            if (!(other is VDITemplate)) //something wrong
                return -1;

            VDITemplate cmpObj = (VDITemplate)other;
            // compare string by alphabet order
            cmpValue = (Name ?? string.Empty).CompareTo(cmpObj.Name ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (PhysicalHostId ?? string.Empty).CompareTo(cmpObj.PhysicalHostId ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (PhysicalHostName ?? string.Empty).CompareTo(cmpObj.PhysicalHostName ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (FolderId ?? string.Empty).CompareTo(cmpObj.FolderId ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (FolderName ?? string.Empty).CompareTo(cmpObj.FolderName ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;


            cmpValue = (SubFolderName ?? string.Empty).CompareTo(cmpObj.SubFolderName ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (GuestNamePrefix ?? string.Empty).CompareTo(cmpObj.GuestNamePrefix ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (PoolId ?? string.Empty).CompareTo(cmpObj.PoolId ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (ComputerName ?? string.Empty).CompareTo(cmpObj.ComputerName ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (Organization ?? string.Empty).CompareTo(cmpObj.Organization ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (OwnerName ?? string.Empty).CompareTo(cmpObj.OwnerName ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (Administrator ?? string.Empty).CompareTo(cmpObj.Administrator ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (Domain ?? string.Empty).CompareTo(cmpObj.Domain ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (DomainOrgUnit ?? string.Empty).CompareTo(cmpObj.DomainOrgUnit ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (PoolName ?? string.Empty).CompareTo(cmpObj.PoolName ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = (VDIGuestId ?? string.Empty).CompareTo(cmpObj.VDIGuestId ?? string.Empty);
            if (cmpValue != 0)
                return cmpValue;

            // uint comparison
            cmpValue = VDIHostId.CompareTo(cmpObj.VDIHostId);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = MaxGuests.CompareTo(cmpObj.MaxGuests);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = PreCreatedGuests.CompareTo(cmpObj.PreCreatedGuests);
            if (cmpValue != 0)
                return cmpValue;

            // Compared in minutes, so Durations of 60 and 119 seconds both give 1 and do not
            // differ here.
            cmpValue = UnusedGuestDurationMins.CompareTo(cmpObj.UnusedGuestDurationMins);
            if (cmpValue != 0)
                return cmpValue;

            // boolean comparison
            cmpValue = LinkedClone.CompareTo(cmpObj.LinkedClone);
            if (cmpValue != 0)
                return cmpValue;

            // For bool values false sorts before true, so the template with a flag set compares
            // greater.
            cmpValue = UseDefAgentSettings.CompareTo(cmpObj.UseDefAgentSettings);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = DeleteUnusedGuests.CompareTo(cmpObj.DeleteUnusedGuests);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = IsRASPrep.CompareTo(cmpObj.IsRASPrep);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = IsMAK.CompareTo(cmpObj.IsMAK);
            if (cmpValue != 0)
                return cmpValue;

            // Symmetric difference through Except, which treats both lists as sets using
            // VDITemplateLicKey.Equals and GetHashCode: [A, A, B] against [B, A] yields nothing
            // and passes, while a key on only one side returns -1 whichever object is on the left.
            IEnumerable<VDITemplateLicKey> keys = LicKeys.Except(cmpObj.LicKeys).Concat(cmpObj.LicKeys.Except(LicKeys));

            if (keys != null && keys.Count() > 0) //something is wrong
                return -1;

            cmpValue = x64.CompareTo(cmpObj.x64);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = OSMajorVersion.CompareTo(cmpObj.OSMajorVersion);
            if (cmpValue != 0)
                return cmpValue;

            cmpValue = Enabled.CompareTo(cmpObj.Enabled);
            if (cmpValue != 0)
                return cmpValue;

            return cmpValue;// all equal
        }

        /// <summary>
        /// XORs hashes of the same fields CompareToValues checks, with nulls as empty strings;
        /// license keys add only their distinct count, so templates equal under the set comparison
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // get hash code for all members
            string name = Name ?? string.Empty;
            string phyHostId = PhysicalHostId ?? string.Empty;
            string phyHostName = PhysicalHostName ?? string.Empty;
            string folderId = FolderId ?? string.Empty;
            string folderName = FolderName ?? string.Empty;
            string subFolderName = SubFolderName ?? string.Empty;
            string guestNamePrefix = GuestNamePrefix ?? string.Empty;
            string poolId = PoolId ?? string.Empty;
            string poolName = PoolName ?? string.Empty;
            string computerName = ComputerName ?? string.Empty;
            string ownerName = OwnerName ?? string.Empty;
            string organization = Organization ?? string.Empty;
            string admin = Administrator ?? string.Empty;
            string domain = Domain ?? string.Empty;
            string domainOrgUnit = DomainOrgUnit ?? string.Empty;
            string guestId = VDIGuestId ?? string.Empty;

            return base.GetHashCode()
                ^ name.GetHashCode()
                ^ IsMAK.GetHashCode()
                ^ computerName.GetHashCode()
                ^ ownerName.GetHashCode()
                ^ organization.GetHashCode()
                ^ admin.GetHashCode()
                ^ domain.GetHashCode()
                ^ domainOrgUnit.GetHashCode()
                ^ phyHostId.GetHashCode()
                ^ phyHostName.GetHashCode()
                ^ folderId.GetHashCode()
                ^ folderName.GetHashCode()
                ^ subFolderName.GetHashCode()
                ^ guestNamePrefix.GetHashCode()
                ^ poolId.GetHashCode()
                ^ poolName.GetHashCode()
                ^ VDIHostId.GetHashCode()
                ^ MaxGuests.GetHashCode()
                ^ PreCreatedGuests.GetHashCode()
                ^ UnusedGuestDurationMins.GetHashCode()
                ^ LinkedClone.GetHashCode()
                ^ UseDefAgentSettings.GetHashCode()
                ^ DeleteUnusedGuests.GetHashCode()
                ^ IsRASPrep.GetHashCode()
                ^ LicKeys.Distinct().Count().GetHashCode()
                ^ OSMajorVersion.GetHashCode()
                ^ x64.GetHashCode()
                 ^ guestId.GetHashCode()
                ^ Enabled.GetHashCode();

        }
        #endregion
    }

    /// <summary>
    /// Site-level VDI template options stored under the general VDI table: a failure time and a
    /// replication flag.
    /// </summary>
    public class VDITemplateSettings : RASBaseGenericObj
    {
        #region constance static values
        /// <summary>
        /// FailTime itself is stored in seconds, as FailTimeHrs divides by 3600; these limits are
        /// not checked anywhere in this class.
        /// </summary>
        public static uint FAIL_TIME_DURATION_MIN = 4;/*hours*/
        public static uint FAIL_TIME_DURATION_MAX = 720;
        public static uint FAIL_TIME_DURATION_NEVER = 0;
        #endregion

        #region public proeprites
        public uint SiteId { get { return m_SiteId; } set { m_SiteId = value; } }

        /// <summary>
        /// Seconds to whole hours with truncation: 14400 gives 4 and 7199 gives 1.
        /// </summary>
        public uint FailTimeHrs { get { return FailTime / 60 / 60; } }

        public bool ReplicateVDITemplateSettings { get; internal set; }
        #endregion

        #region internal properties
        /// <summary>
        /// FailbackTime
        /// </summary>
        internal uint FailTime { get; set; }

        #endregion

        #region Construction

        public VDITemplateSettings()
            : base()
        {
        }
        #endregion

        #region RASBaseGenericObj override methods
        /// <summary>
        /// Uses the general VDI table entry, unlike VDITemplate, which uses its own.
        /// </summary>
        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.VDI;
        }

        internal override string GetObjectTableDesc()
        {
            return "RAS VDI Template settings";
        }

        /// <summary>
        /// Save/Load the SSM config to/from xml node
        /// </summary>
        /// <param name="bLoad">True: load config - false: save config.</param>
        /// <param name="parentNode">Root xml node.</param>
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            // FailTime is saved under its own name in seconds; ReplicateVDITemplateSettings uses
            // the short element RepPG.
            RASSerialize.Property(this, bLoad, ref parentNode, "FailTime");
            RASSerialize.Property(this, bLoad, ref parentNode, "ReplicateVDITemplateSettings", "RepPG");
        }


        #endregion

        #region Operators
        /// <summary>
        /// Base values first, then FailTime and the replication flag; an argument of another type
        /// returns -1.
        /// </summary>
        protected override int CompareToValues(RASBaseGenericObj other)
        {
            int cmpValue;

            // base class compare 
            cmpValue = base.CompareToValues(other);
            if (cmpValue != 0)
                return cmpValue;

            if (!(other is VDITemplateSettings)) //something wrong
                return -1;

            VDITemplateSettings cmpObj = (VDITemplateSettings)other;

            cmpValue = FailTime.CompareTo(cmpObj.FailTime);
            if (cmpValue != 0)
                return cmpValue;

            // boolean comparison
            cmpValue = ReplicateVDITemplateSettings.CompareTo(cmpObj.ReplicateVDITemplateSettings);
            if (cmpValue != 0)
                return cmpValue;

            return cmpValue;// all equal
        }

        /// <summary>
        /// Uses the same two fields as CompareToValues, so settings that compare equal also hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ ReplicateVDITemplateSettings.GetHashCode()
                ^ FailTime.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// A license key with its usage limit; Equals and GetHashCode let VDITemplate compare and count
    /// LicKeys as sets through Except and Distinct.
    /// </summary>
    public class VDITemplateLicKey
    {

        public string LicenseKey { get; internal set; }

        public uint KeyLimit { get; internal set; }

        public VDITemplateLicKey() { }

        public VDITemplateLicKey(string key, uint limit)
        {
            LicenseKey = key;
            KeyLimit = limit;
        }

        /// <summary>
        /// parentNode arrives by value and is handed to RASSerialize by ref as a local, so any
        /// reassignment made there does not reach the caller.
        /// </summary>
        public void Serialize(bool bLoad, XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "LicenseKey", "Key");
            RASSerialize.Property(this, bLoad, ref parentNode, "KeyLimit", "Max");
        }

        public override bool Equals(object obj)
        {
            VDITemplateLicKey o = obj as VDITemplateLicKey;
            // The static string.Equals compares ordinally and case-sensitively, and two null keys
            // count as equal; KeyLimit must match as well.
            return o != null && string.Equals(LicenseKey, o.LicenseKey) && KeyLimit == o.KeyLimit;
        }
        public override int GetHashCode()
        {
            // A null key hashes like an empty one, so null and null pairs that Equals accepts also
            // share a hash.
            return (LicenseKey ?? string.Empty).GetHashCode() ^ KeyLimit.GetHashCode();
        }
    }
}
