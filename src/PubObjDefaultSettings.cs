/*
 * Holds the publishing default settings in three groups (shortcuts, display and licensing), each a
 * class with its own serialization, ordering and hash. PubDefaultSettings owns one instance of
 * each group and exposes their values through forwarding properties. All four classes report the
 * same table id and description. PubDefaultSettings serializes by calling the three groups in turn
 * on one parent node, and its comparison and hash read through the forwarding properties.
 */
using System;
using System.Management.Automation;
using System.Xml;

namespace PSAdmin
{
    public class PubShortcutDefaultSettings : RASBaseGenericObj
    {
        /// <summary>
        /// Wraps the inherited m_SiteId; only code inside the assembly can set it.
        /// </summary>
        public uint SiteId
        {
            get
            {
                return m_SiteId;
            }

            internal set
            {
                m_SiteId = value;
            }
        }

        public string StartPath { get; internal set; }

        public bool CreateShortcutOnDesktop { get; internal set; }

        public bool CreateShortcutInStartFolder { get; internal set; }

        public bool CreateShortcutInStartUpFolder { get; internal set; }

        public bool ReplicateShortcutSettings { get; internal set; }

        /// <summary>
        /// All four classes in this file return this same table id and the same description text.
        /// </summary>
        internal override uint GetDBTableID()
        {
            return (uint)RASDefaultObjects.PubSettings; //EXCLAYER_RAS_TABLEID_PUBLISHMENT_DEFAULT_SETTINGS
        }

        internal override string GetObjectTableDesc()
        {
            return "Publishing default Settings";
        }

        /// <summary>
        /// bLoad selects whether these values are read from or written to parentNode. Each call
        /// pairs a property name with an XML name, such as CreateShortcutOnDesktop with
        /// DesktopShrt.
        /// </summary>
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "StartPath");
            RASSerialize.Property(this, bLoad, ref parentNode, "CreateShortcutOnDesktop", "DesktopShrt");
            RASSerialize.Property(this, bLoad, ref parentNode, "CreateShortcutInStartFolder", "StartShrt");
            RASSerialize.Property(this, bLoad, ref parentNode, "CreateShortcutInStartUpFolder", "StartUpShrt");
            RASSerialize.Property(this, bLoad, ref parentNode, "ReplicateShortcutSettings", "RepShortcut");
        }

        /// <summary>
        /// After the base result, a different type sorts after this. Then come the three shortcut
        /// flags, the replicate flag and finally StartPath, with null treated as empty. For
        /// example, a desktop flag of false here against true there gives false.CompareTo(true) =
        /// -1.
        /// </summary>
        protected override int CompareToValues(RASBaseGenericObj other)
        {
            int i = base.CompareToValues(other);

            if (i != 0)
            {
                return i;
            }

            if (!(other is PubShortcutDefaultSettings))
            {
                return -1;
            }

            PubShortcutDefaultSettings otherSettings = (PubShortcutDefaultSettings)other;

            i = CreateShortcutOnDesktop.CompareTo(otherSettings.CreateShortcutOnDesktop);
            if (i != 0)
            {
                return i;
            }

            i = CreateShortcutInStartFolder.CompareTo(otherSettings.CreateShortcutInStartFolder);
            if (i != 0)
            {
                return i;
            }

            i = CreateShortcutInStartUpFolder.CompareTo(otherSettings.CreateShortcutInStartUpFolder);
            if (i != 0)
            {
                return i;
            }

            i = ReplicateShortcutSettings.CompareTo(otherSettings.ReplicateShortcutSettings);
            if (i != 0)
            {
                return i;
            }

            string startPath = StartPath ?? string.Empty;
            string otherStartPath = otherSettings.StartPath ?? string.Empty;

            i = startPath.CompareTo(otherStartPath);

            return i;
        }

        /// <summary>
        /// StartPath is coalesced to empty as in CompareToValues, so null and empty paths hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            string startPath = StartPath ?? string.Empty;

            return base.GetHashCode() ^ startPath.GetHashCode() ^ CreateShortcutInStartFolder.GetHashCode() ^ CreateShortcutInStartUpFolder.GetHashCode() ^ ReplicateShortcutSettings.GetHashCode() ^ CreateShortcutOnDesktop.GetHashCode();
        }

    }

    public class PubDisplayDefaultSettings : RASBaseGenericObj
    {
        public uint SiteId
        {
            get
            {
                return m_SiteId;
            }

            internal set
            {
                m_SiteId = value;
            }
        }

        public bool ReplicateDisplaySettings { get; internal set; }

        public bool WaitForPrinters { get; internal set; }

        public uint WaitForPrintersTimeout { get; internal set; }

        internal override uint GetDBTableID()
        {
            return (uint)RASDefaultObjects.PubSettings; //EXCLAYER_RAS_TABLEID_PUBLISHMENT_DEFAULT_SETTINGS
        }

        internal override string GetObjectTableDesc()
        {
            return "Publishing default Settings";
        }

        /// <summary>
        /// Element names equal the property names except ReplicateDisplaySettings, which is paired
        /// with RepDisplay.
        /// </summary>
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "ReplicateDisplaySettings", "RepDisplay");
            RASSerialize.Property(this, bLoad, ref parentNode, "WaitForPrinters", "WaitForPrinters");
            RASSerialize.Property(this, bLoad, ref parentNode, "WaitForPrintersTimeout", "WaitForPrintersTimeout");
        }

        /// <summary>
        /// Compares the replicate flag, the printer wait flag, then the timeout numerically; a
        /// timeout of 30 against 60 gives -1.
        /// </summary>
        protected override int CompareToValues(RASBaseGenericObj other)
        {
            int i = base.CompareToValues(other);

            if (i != 0)
            {
                return i;
            }

            if (!(other is PubDisplayDefaultSettings))
            {
                return -1;
            }

            PubDisplayDefaultSettings otherSettings = (PubDisplayDefaultSettings)other;

            i = ReplicateDisplaySettings.CompareTo(otherSettings.ReplicateDisplaySettings);
            if (i != 0)
            {
                return i;
            }

            i = WaitForPrinters.CompareTo(otherSettings.WaitForPrinters);
            if (i != 0)
            {
                return i;
            }

            i = WaitForPrintersTimeout.CompareTo(otherSettings.WaitForPrintersTimeout);

            return i;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ ReplicateDisplaySettings.GetHashCode() ^ WaitForPrinters.GetHashCode() ^ WaitForPrintersTimeout.GetHashCode();
        }

    }

    public class PubLicenseDefaultSettings : RASBaseGenericObj
    {
        public uint SiteId
        {
            get
            {
                return m_SiteId;
            }

            internal set
            {
                m_SiteId = value;
            }
        }

        public bool DisableSessionSharing { get; internal set; }

        public bool OneInstancePerUser { get; internal set; }

        public uint ConCurrentLicenses { get; internal set; }

        public LimitNotify LicenseLimitNotify { get; internal set; }

        public bool ReplicateLicenseSettings { get; internal set; }


        internal override uint GetDBTableID()
        {
            return (uint)RASDefaultObjects.PubSettings; //EXCLAYER_RAS_TABLEID_PUBLISHMENT_DEFAULT_SETTINGS
        }

        internal override string GetObjectTableDesc()
        {
            return "Publishing default Settings";
        }

        /// <summary>
        /// ConCurrentLicenses is paired with LicenseLimit and LicenseLimitNotify with LimitNotify;
        /// the other three use short names of their own.
        /// </summary>
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "DisableSessionSharing", "NoShare");
            RASSerialize.Property(this, bLoad, ref parentNode, "OneInstancePerUser", "OneInstPerUrs");
            RASSerialize.Property(this, bLoad, ref parentNode, "ConCurrentLicenses", "LicenseLimit");
            RASSerialize.Property(this, bLoad, ref parentNode, "LicenseLimitNotify", "LimitNotify");
            RASSerialize.Property(this, bLoad, ref parentNode, "ReplicateLicenseSettings", "RepLicensing");
        }

        /// <summary>
        /// After the base result and type check, license fields are ordered DisableSessionSharing,
        /// OneInstancePerUser, ConCurrentLicenses, LicenseLimitNotify, then
        /// ReplicateLicenseSettings. A limit of 5 against 10 gives -1.
        /// </summary>
        protected override int CompareToValues(RASBaseGenericObj other)
        {
            int i = base.CompareToValues(other);

            if (i != 0)
            {
                return i;
            }

            if (!(other is PubLicenseDefaultSettings))
            {
                return -1;
            }

            PubLicenseDefaultSettings otherSettings = (PubLicenseDefaultSettings)other;

            i = DisableSessionSharing.CompareTo(otherSettings.DisableSessionSharing);
            if (i != 0)
            {
                return i;
            }

            i = OneInstancePerUser.CompareTo(otherSettings.OneInstancePerUser);
            if (i != 0)
            {
                return i;
            }

            i = ConCurrentLicenses.CompareTo(otherSettings.ConCurrentLicenses);
            if (i != 0)
            {
                return i;
            }

            // LimitNotify is an enum, so CompareTo orders by its underlying numeric values.
            i = LicenseLimitNotify.CompareTo(otherSettings.LicenseLimitNotify);
            if (i != 0)
            {
                return i;
            }

            i = ReplicateLicenseSettings.CompareTo(otherSettings.ReplicateLicenseSettings);

            return i;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ DisableSessionSharing.GetHashCode() ^ OneInstancePerUser.GetHashCode() ^ ConCurrentLicenses.GetHashCode() ^ LicenseLimitNotify.GetHashCode() ^ ReplicateLicenseSettings.GetHashCode();
        }

    }

    public class PubDefaultSettings : RASBaseGenericObj
    {
        /// <summary>
        /// The three group objects are created in the constructor and not replaced anywhere in this
        /// class. Every forwarding property and the Serialize call go through them, so they hold
        /// the wrapper's setting values.
        /// </summary>
        internal PubShortcutDefaultSettings DefPubShrtSettings;
        internal PubDisplayDefaultSettings DefPubDisplaySettings;
        internal PubLicenseDefaultSettings DefPubLicenseSettings;

        /// <summary>
        /// This SiteId is the wrapper's own m_SiteId. It is not forwarded to the three groups,
        /// whose SiteId values stay separate.
        /// </summary>
        public uint SiteId
        {
            get
            {
                return m_SiteId;
            }

            internal set
            {
                m_SiteId = value;
            }
        }

        /// <summary>
        /// Each forwarding property reads or changes the matching group object directly, so a value
        /// set here is the one that group later serializes.
        /// </summary>
        public string StartPath { get { return DefPubShrtSettings.StartPath; } internal set { DefPubShrtSettings.StartPath = value; } }

        public bool CreateShortcutOnDesktop { get { return DefPubShrtSettings.CreateShortcutOnDesktop; } internal set { DefPubShrtSettings.CreateShortcutOnDesktop = value; } }

        public bool CreateShortcutInStartFolder { get { return DefPubShrtSettings.CreateShortcutInStartFolder; } internal set { DefPubShrtSettings.CreateShortcutInStartFolder = value; } }

        public bool CreateShortcutInStartUpFolder { get { return DefPubShrtSettings.CreateShortcutInStartUpFolder; } internal set { DefPubShrtSettings.CreateShortcutInStartUpFolder = value; } }

        public bool ReplicateShortcutSettings { get { return DefPubShrtSettings.ReplicateShortcutSettings; } internal set { DefPubShrtSettings.ReplicateShortcutSettings = value; } }

        public bool ReplicateDisplaySettings { get { return DefPubDisplaySettings.ReplicateDisplaySettings; } internal set { DefPubDisplaySettings.ReplicateDisplaySettings = value; } }

        public bool WaitForPrinters { get { return DefPubDisplaySettings.WaitForPrinters; } internal set { DefPubDisplaySettings.WaitForPrinters = value; } }

        public uint WaitForPrintersTimeout { get { return DefPubDisplaySettings.WaitForPrintersTimeout; } internal set { DefPubDisplaySettings.WaitForPrintersTimeout = value; } }

        public bool DisableSessionSharing { get { return DefPubLicenseSettings.DisableSessionSharing; } internal set { DefPubLicenseSettings.DisableSessionSharing = value; } }

        public bool OneInstancePerUser { get { return DefPubLicenseSettings.OneInstancePerUser; } internal set { DefPubLicenseSettings.OneInstancePerUser = value; } }

        public uint ConCurrentLicenses { get { return DefPubLicenseSettings.ConCurrentLicenses; } internal set { DefPubLicenseSettings.ConCurrentLicenses = value; } }

        public LimitNotify LicenseLimitNotify { get { return DefPubLicenseSettings.LicenseLimitNotify; } internal set { DefPubLicenseSettings.LicenseLimitNotify = value; } }

        public bool ReplicateLicenseSettings { get { return DefPubLicenseSettings.ReplicateLicenseSettings; } internal set { DefPubLicenseSettings.ReplicateLicenseSettings = value; } }

        /// <summary>
        /// Building the groups here lets the forwarding properties be used on a new object before
        /// anything is loaded.
        /// </summary>
        public PubDefaultSettings()
        {
            DefPubShrtSettings = new PubShortcutDefaultSettings();
            DefPubDisplaySettings = new PubDisplayDefaultSettings();
            DefPubLicenseSettings = new PubLicenseDefaultSettings();
        }

        internal override uint GetDBTableID()
        {
            return (uint)RASDefaultObjects.PubSettings; //EXCLAYER_RAS_TABLEID_PUBLISHMENT_DEFAULT_SETTINGS
        }

        internal override string GetObjectTableDesc()
        {
            return "Publishing default Settings";
        }

        /// <summary>
        /// Order is shortcut, display, then license, all on the same parentNode. The thirteen XML
        /// names across the groups are distinct, so the three share one level without overlapping.
        /// </summary>
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            DefPubShrtSettings.Serialize(bLoad, ref parentNode);
            DefPubDisplaySettings.Serialize(bLoad, ref parentNode);
            DefPubLicenseSettings.Serialize(bLoad, ref parentNode);
        }

        /// <summary>
        /// Walks the shortcut flags, the display settings, then StartPath, then the license values
        /// in the order ConCurrentLicenses, LicenseLimitNotify, OneInstancePerUser,
        /// DisableSessionSharing, ReplicateLicenseSettings. That order differs from
        /// PubLicenseDefaultSettings, so the two can rank the same license values differently.
        /// </summary>
        protected override int CompareToValues(RASBaseGenericObj other)
        {
            int i = base.CompareToValues(other);

            if (i != 0)
            {
                return i;
            }

            if (!(other is PubDefaultSettings))
            {
                return -1;
            }

            PubDefaultSettings otherSettings = (PubDefaultSettings)other;

            i = CreateShortcutOnDesktop.CompareTo(otherSettings.CreateShortcutOnDesktop);
            if (i != 0)
            {
                return i;
            }

            i = CreateShortcutInStartFolder.CompareTo(otherSettings.CreateShortcutInStartFolder);
            if (i != 0)
            {
                return i;
            }

            i = CreateShortcutInStartUpFolder.CompareTo(otherSettings.CreateShortcutInStartUpFolder);
            if (i != 0)
            {
                return i;
            }

            i = ReplicateShortcutSettings.CompareTo(otherSettings.ReplicateShortcutSettings);
            if (i != 0)
            {
                return i;
            }

            i = ReplicateDisplaySettings.CompareTo(otherSettings.ReplicateDisplaySettings);
            if (i != 0)
            {
                return i;
            }

            i = WaitForPrinters.CompareTo(otherSettings.WaitForPrinters);
            if (i != 0)
            {
                return i;
            }

            i = WaitForPrintersTimeout.CompareTo(otherSettings.WaitForPrintersTimeout);
            if (i != 0)
            {
                return i;
            }

            // StartPath reads through the shortcut group and is coalesced to empty, so null and
            // empty compare equal.
            string startPath = StartPath ?? string.Empty;
            string otherStartPath = otherSettings.StartPath ?? string.Empty;

            i = startPath.CompareTo(otherStartPath);
            if (i != 0)
            {
                return i;
            }

            i = ConCurrentLicenses.CompareTo(otherSettings.ConCurrentLicenses);
            if (i != 0)
            {
                return i;
            }

            i = LicenseLimitNotify.CompareTo(otherSettings.LicenseLimitNotify);
            if (i != 0)
            {
                return i;
            }

            i = OneInstancePerUser.CompareTo(otherSettings.OneInstancePerUser);
            if (i != 0)
            {
                return i;
            }

            i = DisableSessionSharing.CompareTo(otherSettings.DisableSessionSharing);
            if (i != 0)
            {
                return i;
            }

            i = ReplicateLicenseSettings.CompareTo(otherSettings.ReplicateLicenseSettings);

            return i;
        }

        /// <summary>
        /// Unlike the three group classes, this hash does not fold in base.GetHashCode. It depends
        /// only on the thirteen setting values, with a null StartPath hashed as empty.
        /// </summary>
        public override int GetHashCode()
        {
            string startPath = StartPath ?? string.Empty;

            return startPath.GetHashCode() ^ CreateShortcutInStartFolder.GetHashCode() ^ CreateShortcutInStartUpFolder.GetHashCode() ^ ReplicateShortcutSettings.GetHashCode() ^ CreateShortcutOnDesktop.GetHashCode() ^
                   ReplicateDisplaySettings.GetHashCode() ^ WaitForPrinters.GetHashCode() ^ WaitForPrintersTimeout.GetHashCode() ^
                   DisableSessionSharing.GetHashCode() ^ ConCurrentLicenses.GetHashCode() ^ LicenseLimitNotify.GetHashCode() ^ OneInstancePerUser.GetHashCode() ^ ReplicateLicenseSettings.GetHashCode();
        }
    }
}
