/*
 * Base for published connection items. It adds flags for starting on logon, inheriting default
 * shortcut settings and replicating shortcut settings, and keeps the shortcut placement values in
 * a separate settings object that the pass-through properties read and write. Serialize writes two
 * of the flags after the base item's data. SerializePerSiteSett writes the inherit flag and the
 * shortcut settings under either the zero-site node or the current site node, chosen by
 * ReplicateShortcutSettings. LoadDefaultSetings can swap in the site's default shortcut settings,
 * and comparison and hashing extend the base with the three flags.
 */
using System.Xml;

namespace PSAdmin
{
    public abstract class PubConnItem : PubItem
    {
        /// <summary>
        /// Backing store for the four shortcut properties below; it is created in the constructor
        /// and replaced wholesale when defaults are inherited, so a previously held reference to it
        /// no longer reflects the item.
        /// </summary>
        internal PubShortcutDefaultSettings DefPubShrtSettings;

        public bool StartOnLogon { get; internal set; }
        public bool InheritShorcutDefaultSettings { get; internal set; }
        public bool ReplicateShortcutSettings { get; internal set; }
        public bool CreateShortcutOnDesktop
        {
            get
            {
                return DefPubShrtSettings.CreateShortcutOnDesktop;
            }
            internal set
            {
                DefPubShrtSettings.CreateShortcutOnDesktop = value;
            }
        }
        public bool CreateShortcutInStartFolder
        {
            get
            {
                return DefPubShrtSettings.CreateShortcutInStartFolder;
            }
            internal set
            {
                DefPubShrtSettings.CreateShortcutInStartFolder = value;
            }
        }
        public bool CreateShortcutInStartUpFolder
        {
            get
            {
                return DefPubShrtSettings.CreateShortcutInStartUpFolder;
            }
            internal set
            {
                DefPubShrtSettings.CreateShortcutInStartUpFolder = value;
            }
        }
        public string StartPath
        {
            get
            {
                return DefPubShrtSettings.StartPath;
            }
            internal set
            {
                DefPubShrtSettings.StartPath = value;
            }
        }

        public PubConnItem()
            : base()
        {
            DefPubShrtSettings = new PubShortcutDefaultSettings();
        }

        internal override void LoadDefaultSetings()
        {
            if (InheritShorcutDefaultSettings)
            {
                PubCmdletHelper BaseHelper = new PubCmdletHelper();
                // Replacing the whole object makes the four shortcut properties read the defaults
                // for m_SiteId instead of per-item values.
                DefPubShrtSettings = (PubShortcutDefaultSettings)BaseHelper.GetGenObjSettings(typeof(PubShortcutDefaultSettings), m_SiteId, false);
            }
        }

        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            base.Serialize(bLoad, ref parentNode);
            RASSerialize.Property(this, bLoad, ref parentNode, "ReplicateShortcutSettings", "RepShortcut");
            RASSerialize.Property(this, bLoad, ref parentNode, "StartOnLogon");
        }

        internal override void SerializePerSiteSett(bool bLoad, ref XmlNode zeroSiteNode, ref XmlNode currSiteNode)
        {
            base.SerializePerSiteSett(bLoad, ref zeroSiteNode, ref currSiteNode);
            XmlNode locNode;
            // The flag's value at call time picks the node, so on load it must already hold its
            // loaded value; true keeps shortcut data under the zero-site node.
            if (ReplicateShortcutSettings)
                locNode = zeroSiteNode;
            else
                locNode = currSiteNode;
            RASSerialize.Property(this, bLoad, ref locNode, "InheritShorcutDefaultSettings", "InheritShortcuts");
            DefPubShrtSettings.Serialize(bLoad, ref locNode);
        }
        protected override int CompareToValues(RASBaseObj other)
        {
            int ret;
            ret = base.CompareToValues(other);
            if (ret != 0)
                return ret;
            if (!(other is PubConnItem))
                return -1;
            PubConnItem o = (PubConnItem)other;
            // bool.CompareTo orders false before true, so StartOnLogon false sorts ahead of true;
            // the values held in DefPubShrtSettings are not compared.
            ret = StartOnLogon.CompareTo(o.StartOnLogon);
            if (ret != 0)
                return ret;
            ret = InheritShorcutDefaultSettings.CompareTo(o.InheritShorcutDefaultSettings);
            if (ret != 0)
                return ret;
            ret = ReplicateShortcutSettings.CompareTo(o.ReplicateShortcutSettings);
            return ret;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ StartOnLogon.GetHashCode() ^ InheritShorcutDefaultSettings.GetHashCode() ^ ReplicateShortcutSettings.GetHashCode();
        }
    }
}
