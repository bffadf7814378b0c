/*
 * Base for published items stored in the publishing table: identity, placement by parent and
 * previous id, icons, target sites and six kinds of access filter (user, client, IP, MAC, gateway,
 * client OS). Serialize handles the shared fields, including each Replicate flag.
 * SerializePerSiteSett, which RASBaseObj.SerializeObject calls afterwards when per-site data is
 * requested, handles enabled state, filter switches and allowed lists. Comparison walks the fields
 * in a fixed order and treats each allowed list as a set, and GetHashCode follows that set view
 * through distinct counts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Xml;
using System;

namespace PSAdmin
{
    public abstract class PubItem : RASBaseObj
    {
        public string Name { get { return m_Name; } internal set { m_Name = value; } }
        public RASPubObjects Type { get; internal set; }
        public uint ParentId { get; internal set; }
        public uint PreviousId { get; internal set; }
        public string Description { get; internal set; }
        public bool Enabled { get; internal set; }
        public List<uint> PublishToSite { get; internal set; }
        internal uint IconId { get; set; }
        internal uint HDIconId { get; set; }

        public bool UserFilterEnabled { get; internal set; }
        public bool UserFilterReplicate { get; internal set; }
        public List<UserFilter> AllowedUsers { get; internal set; }

        public bool ClientFilterEnabled { get; internal set; }
        public bool ClientFilterReplicate { get; internal set; }
        public List<string> AllowedClients { get; internal set; }

        public bool IPFilterEnabled { get; internal set; }
        public bool IPFilterReplicate { get; internal set; }
        public List<IP4Range> AllowedIP4s { get; internal set; }
        public List<IP6Range> AllowedIP6s { get; internal set; }

        public bool MACFilterEnabled { get; internal set; }
        public bool MACFilterReplicate { get; internal set; }
        public List<string> AllowedMACs { get; internal set; }

        public bool GWFilterEnabled { get; internal set; }
        public List<string> AllowedGWs { get; internal set; }

        public bool ClientOSFilterEnabled { get; internal set; }
        public List<string> AllowedClientOS { get; internal set; }

        /// <summary>
        /// Every list starts empty rather than null, so the Except calls in CompareToValues and the
        /// Distinct calls in GetHashCode work on a freshly built item.
        /// </summary>
        public PubItem()
        {
            PublishToSite = new List<uint>();
            AllowedMACs = new List<string>();
            AllowedClients = new List<string>();
            AllowedIP4s = new List<IP4Range>();
            AllowedIP6s = new List<IP6Range>();
            AllowedUsers = new List<UserFilter>();
            AllowedGWs = new List<string>();
            AllowedClientOS = new List<string>();
        }

        /// <summary>
        /// Every subclass returns this same publishing table id.
        /// </summary>
        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.Publishing; //EXCLAYER_RAS_TABLEID_PUBLISHMENTS
        }

        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            // A PreviousId of 0 is written as UInt32.MaxValue and mapped back to 0 afterwards. On
            // save, 0 becomes 4294967295, is written, then returns to 0. On load, a stored
            // 4294967295 is read and turned into 0, and any other stored value is kept as read.
            if (PreviousId == 0) //Set previous flag for main objects
            {
                PreviousId = UInt32.MaxValue;
            }
            RASSerialize.Property(this, bLoad, ref parentNode, "PreviousId", "Previous");
            if (PreviousId == UInt32.MaxValue)
            {
                PreviousId = 0;
            }

            // The four Replicate flags are read here, before SerializePerSiteSett runs, because
            // that method passes them to RASSerialize along with the site-0 node when handling the
            // matching filter switch and list.
            RASSerialize.Property(this, bLoad, ref parentNode, "ParentId", "ParentID");
            RASSerialize.Property(this, bLoad, ref parentNode, "Name", null);
            RASSerialize.Property(this, bLoad, ref parentNode, "Description", null);
            RASSerialize.Property(this, bLoad, ref parentNode, "IconId", "IconID");
            RASSerialize.Property(this, bLoad, ref parentNode, "HDIconId", "HDIconID");
            RASSerialize.List(this, bLoad, ref parentNode, "PublishToSite", "Site/Site0000/Site", 1);
            RASSerialize.Property(this, bLoad, ref parentNode, "UserFilterReplicate", "RepUserFilter");
            RASSerialize.Property(this, bLoad, ref parentNode, "ClientFilterReplicate", "RepClientFilter");
            RASSerialize.Property(this, bLoad, ref parentNode, "IPFilterReplicate", "RepIPFilter");
            RASSerialize.Property(this, bLoad, ref parentNode, "MACFilterReplicate", "RepMACFilter");
        }

        internal override void SerializePerSiteSett(bool bLoad, ref XmlNode zeroSiteNode, ref XmlNode currSiteNode)
        {
            // Enabled, the gateway filter and the client OS filter use only the current site's
            // node. The user, client, IP and MAC filter switches and lists also receive their
            // Replicate flag and the site-0 node, and both the IPv4 and IPv6 lists follow
            // IPFilterReplicate.
            RASSerialize.Property(this, bLoad, ref currSiteNode, "Enabled");
            RASSerialize.Property(this, bLoad, UserFilterReplicate, ref zeroSiteNode, ref currSiteNode, "UserFilterEnabled", "Flt_User");
            RASSerialize.Property(this, bLoad, ClientFilterReplicate, ref zeroSiteNode, ref currSiteNode, "ClientFilterEnabled", "Flt_Client");
            RASSerialize.Property(this, bLoad, IPFilterReplicate, ref zeroSiteNode, ref currSiteNode, "IPFilterEnabled", "Flt_IP");
            RASSerialize.Property(this, bLoad, MACFilterReplicate, ref zeroSiteNode, ref currSiteNode, "MACFilterEnabled", "Flt_MAC");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "GWFilterEnabled", "Flt_GW");
            RASSerialize.List(this, bLoad, MACFilterReplicate, ref zeroSiteNode, ref currSiteNode, "AllowedMACs", "MAC/item_0000/Flt_MAC", 1);
            RASSerialize.List(this, bLoad, ClientFilterReplicate, ref zeroSiteNode, ref currSiteNode, "AllowedClients", "Client/item_0000/Name", 1);
            RASSerialize.List(this, bLoad, IPFilterReplicate, ref zeroSiteNode, ref currSiteNode, "AllowedIP4s", "IP/item_0000", 1);
            RASSerialize.List(this, bLoad, IPFilterReplicate, ref zeroSiteNode, ref currSiteNode, "AllowedIP6s", "IPv6/item_0000", 1);
            RASSerialize.List(this, bLoad, UserFilterReplicate, ref zeroSiteNode, ref currSiteNode, "AllowedUsers", "User/item_0000", 1);
            RASSerialize.List(this, bLoad, ref currSiteNode, "AllowedGWs", "GW/item_0000/Flt_GW", 1);
            RASSerialize.Property(this, bLoad, ref currSiteNode, "ClientOSFilterEnabled", "Flt_ClientOS");
            RASSerialize.List(this, bLoad, ref currSiteNode, "AllowedClientOS", "ClientOS/item_0000/Name", 1);
        }

        /// <summary>
        /// Order is: base Id and name, then a non-PubItem other sorts after this, then ParentId,
        /// PreviousId, Name, Description and the icon ids. Each filter group follows as its enabled
        /// flag, its replicate flag where it has one, then its allowed list or lists. Bool fields
        /// order false before true.
        /// </summary>
        protected override int CompareToValues(RASBaseObj other)
        {
            int i = base.CompareToValues(other);

            if (i != 0)
            {
                return i;
            }

            if (!(other is PubItem))
            {
                return -1;
            }

            PubItem otherItem = (PubItem)other;

            i = ParentId.CompareTo(otherItem.ParentId);
            if (i != 0)
            {
                return i;
            }

            // PreviousId is compared after Serialize's mapping, so an item stored with 4294967295
            // compares as 0 here.
            i = PreviousId.CompareTo(otherItem.PreviousId);
            if (i != 0)
            {
                return i;
            }

            i = Name.CompareTo(otherItem.Name);
            if (i != 0)
            {
                return i;
            }

            i = Description.CompareTo(otherItem.Description);
            if (i != 0)
            {
                return i;
            }

            i = IconId.CompareTo(otherItem.IconId);
            if (i != 0)
            {
                return i;
            }

            i = HDIconId.CompareTo(otherItem.HDIconId);
            if (i != 0)
            {
                return i;
            }

            i = UserFilterEnabled.CompareTo(otherItem.UserFilterEnabled);
            if (i != 0)
            {
                return i;
            }

            i = UserFilterReplicate.CompareTo(otherItem.UserFilterReplicate);
            if (i != 0)
            {
                return i;
            }

            // Lists are compared as sets: the symmetric difference built from two Except calls
            // ignores order and duplicates. For example, [a, b] against [b, a, a] gives an empty
            // difference and comparison goes on, while [a] against [a, c] yields c and returns -1
            // whichever side holds c.
            IEnumerable<UserFilter> diff = AllowedUsers.Except(otherItem.AllowedUsers).Concat(otherItem.AllowedUsers.Except(AllowedUsers));

            if (diff != null && diff.Count() > 0)
            {
                return -1;
            }

            i = ClientFilterEnabled.CompareTo(otherItem.ClientFilterEnabled);
            if (i != 0)
            {
                return i;
            }

            i = ClientFilterReplicate.CompareTo(otherItem.ClientFilterReplicate);
            if (i != 0)
            {
                return i;
            }

            IEnumerable<string> diffc = AllowedClients.Except(otherItem.AllowedClients).Concat(otherItem.AllowedClients.Except(AllowedClients));

            if (diffc != null && diffc.Count() > 0)
            {
                return -1;
            }

            i = IPFilterEnabled.CompareTo(otherItem.IPFilterEnabled);
            if (i != 0)
            {
                return i;
            }

            i = IPFilterReplicate.CompareTo(otherItem.IPFilterReplicate);
            if (i != 0)
            {
                return i;
            }

            IEnumerable<IP4Range> diff4 = AllowedIP4s.Except(otherItem.AllowedIP4s).Concat(otherItem.AllowedIP4s.Except(AllowedIP4s));

            if (diff4 != null && diff4.Count() > 0)
            {
                return -1;
            }

            IEnumerable<IP6Range> diff6 = AllowedIP6s.Except(otherItem.AllowedIP6s).Concat(otherItem.AllowedIP6s.Except(AllowedIP6s));

            if (diff6 != null && diff6.Count() > 0)
            {
                return -1;
            }

            i = MACFilterEnabled.CompareTo(otherItem.MACFilterEnabled);
            if (i != 0)
            {
                return i;
            }

            i = MACFilterReplicate.CompareTo(otherItem.MACFilterReplicate);
            if (i != 0)
            {
                return i;
            }

            IEnumerable<string> diffm = AllowedMACs.Except(otherItem.AllowedMACs).Concat(otherItem.AllowedMACs.Except(AllowedMACs));

            if (diffm != null && diffm.Count() > 0)
            {
                return -1;
            }

            i = GWFilterEnabled.CompareTo(otherItem.GWFilterEnabled);
            if (i != 0)
            {
                return i;
            }

            IEnumerable<string> diffw = AllowedGWs.Except(otherItem.AllowedGWs).Concat(otherItem.AllowedGWs.Except(AllowedGWs));

            if (diffw != null && diffw.Count() > 0)
            {
                return -1;
            }

            i = ClientOSFilterEnabled.CompareTo(otherItem.ClientOSFilterEnabled);
            if (i != 0)
            {
                return i;
            }

            IEnumerable<string> diffo = AllowedClientOS.Except(otherItem.AllowedClientOS).Concat(otherItem.AllowedClientOS.Except(AllowedClientOS));

            if (diffo != null && diffo.Count() > 0)
            {
                return -1;
            }

            // Reaching here means every compared field matched, and i holds the 0 from the
            // ClientOSFilterEnabled comparison.
            return i;
        }

        /// <summary>
        /// Each list adds only its distinct element count, which matches the set comparison above:
        /// lists equal as sets have equal distinct counts, so objects that compare equal hash
        /// equally. The client OS filter fields are compared but not hashed, which keeps that
        /// property.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^ ParentId.GetHashCode() ^ PreviousId.GetHashCode() ^ Name.GetHashCode() ^
                   Description.GetHashCode() ^ IconId.GetHashCode() ^ HDIconId.GetHashCode() ^ 
                   UserFilterEnabled.GetHashCode() ^ UserFilterReplicate.GetHashCode() ^ AllowedUsers.Distinct().Count().GetHashCode() ^
                   ClientFilterEnabled.GetHashCode() ^ ClientFilterReplicate.GetHashCode() ^ AllowedClients.Distinct().Count().GetHashCode() ^
                   IPFilterEnabled.GetHashCode() ^ IPFilterReplicate.GetHashCode() ^ AllowedIP4s.Distinct().Count().GetHashCode() ^ AllowedIP6s.Distinct().Count().GetHashCode() ^
                   MACFilterEnabled.GetHashCode() ^ AllowedMACs.Distinct().Count().GetHashCode() ^ MACFilterReplicate.GetHashCode() ^
                   GWFilterEnabled.GetHashCode() ^ AllowedGWs.Distinct().Count().GetHashCode();
        }
    }
}
