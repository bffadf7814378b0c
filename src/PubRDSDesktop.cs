/*
 * Describes a published RDS desktop, adding to the base desktop a console flag and the server and
 * group IDs it is published from. Serialize stores only the console flag at object level.
 * SerializePerSiteSett stores the publish-from lists, the publish type and the display settings in
 * the current site's node. CompareToValues and GetHashCode treat the two ID lists as sets, so
 * their order and repeats do not count.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

namespace PSAdmin
{
    public class PubRDSDesktop : PubDesktop
    {
        public bool ConnectToConsole { get; internal set; }
        public List<uint> PublishFromServer { get; internal set; }
        public List<uint> PublishFromGroup { get; internal set; }
        public PublishFrom PublishFrom { get; internal set; }

        public PubRDSDesktop()
            : base()
        {
            Type = RASPubObjects.RDSDesktop;
            // Both lists start empty so the LINQ calls in comparison and hashing have lists to
            // work on right after construction.
            PublishFromServer = new List<uint>();
            PublishFromGroup = new List<uint>();
        }

        internal override string GetObjectTableDesc()
        {
            return "Published RDS Desktop";
        }

        internal override void LoadDefaultSetings()
        {
            base.LoadDefaultSetings();
        }

        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            base.Serialize(bLoad, ref parentNode);
            RASSerialize.Property(this, bLoad, ref parentNode, "ConnectToConsole");
        }

        internal override void SerializePerSiteSett(bool bLoad, ref XmlNode zeroSiteNode, ref XmlNode currSiteNode)
        {
            base.SerializePerSiteSett(bLoad, ref zeroSiteNode, ref currSiteNode);
            // The publish-from settings are written only to currSiteNode. zeroSiteNode is used
            // only by the base call above.
            RASSerialize.List(this, bLoad, ref currSiteNode, "PublishFromServer", "Server/item_0");
            RASSerialize.List(this, bLoad, ref currSiteNode, "PublishFromGroup", "Group/item_0");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "PublishFrom", "PublishType");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "Width");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "Height");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "AllowMultiMonitor");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "UseAvailableArea");
        }
        protected override int CompareToValues(RASBaseObj other)
        {
            int ret;
            ret = base.CompareToValues(other);
            if (ret != 0)
                return ret;
            if (!(other is PubRDSDesktop))
                return -1;
            PubRDSDesktop o = (PubRDSDesktop)other;

            ret = PublishFrom.CompareTo(o.PublishFrom);
            if (ret != 0)
                return ret;

            // Symmetric difference of the server ID lists: an ID present in one list but not the
            // other makes the result -1. For example, {1,2} against {2,1,1} gives an empty
            // difference, and the check moves on to the groups.
            var publishFromServerDiff = PublishFromServer.Except(o.PublishFromServer).Concat(o.PublishFromServer.Except(PublishFromServer));
            if ((publishFromServerDiff != null) && (publishFromServerDiff.Count() > 0))
                return -1;
            var publishFromGroupDiff = PublishFromGroup.Except(o.PublishFromGroup).Concat(o.PublishFromGroup.Except(PublishFromGroup));
            if ((publishFromGroupDiff != null) && (publishFromGroupDiff.Count() > 0))
                return -1;
            ret = ConnectToConsole.CompareTo(o.ConnectToConsole);
            return ret;
        }

        public override int GetHashCode()
        {
            // The ID lists contribute only their distinct counts, so lists holding the same set of
            // IDs in any order hash alike, matching how CompareToValues treats them.
            return base.GetHashCode() ^ ConnectToConsole.GetHashCode() ^ PublishFrom.GetHashCode() ^ PublishFromGroup.Distinct().Count().GetHashCode() ^ PublishFromServer.Distinct().Count().GetHashCode();
        }
    }
}
