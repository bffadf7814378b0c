/*
 * Models a published RDS application: the servers or groups that publish it, per-server
 * attributes, and display and license options that may come from the site's defaults. Several
 * public properties read and write straight through to the held display and license settings
 * objects, so replacing those objects in LoadDefaultSetings changes what the properties return.
 * Serialization splits state between the Serialize node and per-site nodes, and the Replicate
 * flags choose between the zero-site node and the current site node for the display and license
 * blocks. Comparison and hashing treat the publish lists as sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Management.Automation;

namespace PSAdmin
{
    public class PubRDSApp : PubApp
    {
        public List<uint> PublishFromServer { get; internal set; }
        public List<uint> PublishFromGroup { get; internal set; }
        public PublishFrom PublishFrom { get; internal set; }
        public uint ServerId { get; internal set; }
        internal List<RASAdminEngine.Core.OutputModels.PubAppAttr> ServerAttrs { get; set; }

        public bool InheritDisplayDefaultSettings { get; internal set; }
        internal PubDisplayDefaultSettings DefPubDisplaySettings;
        public bool ReplicateDisplaySettings { get; internal set; }

        /// <summary>
        /// Forwards to DefPubDisplaySettings, so the value depends on which settings object is held
        /// at the time: the item's own or the site default.
        /// </summary>
        public bool WaitForPrinters
        {
            get { return DefPubDisplaySettings.WaitForPrinters; }
            internal set { DefPubDisplaySettings.WaitForPrinters = value; }
        }

        public uint WaitForPrintersTimeout
        {
            get { return DefPubDisplaySettings.WaitForPrintersTimeout; }
            internal set { DefPubDisplaySettings.WaitForPrintersTimeout = value; }
        }

        public bool InheritLicenseDefaultSettings { get; internal set; }
        internal PubLicenseDefaultSettings DefPubLicenseSettings;
        public bool ReplicateLicenseSettings { get; internal set; }

        /// <summary>
        /// Forwards to DefPubLicenseSettings, as the other license properties below also do.
        /// </summary>
        public bool DisableSessionSharing
        {
            get { return DefPubLicenseSettings.DisableSessionSharing; }
            internal set { DefPubLicenseSettings.DisableSessionSharing = value; }
        }

        public bool OneInstancePerUser
        {
            get { return DefPubLicenseSettings.OneInstancePerUser; }
            internal set { DefPubLicenseSettings.OneInstancePerUser = value; }
        }

        public uint ConCurrentLicenses
        {
            get { return DefPubLicenseSettings.ConCurrentLicenses; }
            internal set { DefPubLicenseSettings.ConCurrentLicenses = value; }
        }

        public LimitNotify LicenseLimitNotify
        {
            get { return DefPubLicenseSettings.LicenseLimitNotify; }
            internal set { DefPubLicenseSettings.LicenseLimitNotify = value; }
        }

        public PubRDSApp()
        {
            Type = RASPubObjects.RDSApp;
            PublishFromServer = new List<uint>();
            PublishFromGroup = new List<uint>();
            ServerAttrs = new List<RASAdminEngine.Core.OutputModels.PubAppAttr>();
            DefPubDisplaySettings = new PubDisplayDefaultSettings();
            DefPubLicenseSettings = new PubLicenseDefaultSettings();
        }

        internal override string GetObjectTableDesc() { return "Published RDS Application"; }
        /// <summary>
        /// When either inherit flag is set, fetches the PubDefaultSettings object for m_SiteId
        /// through PubCmdletHelper and swaps in the matching display or license object. When
        /// neither flag is set, the lookup is skipped.
        /// </summary>
        internal override void LoadDefaultSetings()
        {
            base.LoadDefaultSetings();

            if (!InheritDisplayDefaultSettings && !InheritLicenseDefaultSettings) return;

            PubCmdletHelper helper = new PubCmdletHelper();
            PubDefaultSettings defSettings = (PubDefaultSettings)helper.GetGenObjSettings
                (typeof(PubDefaultSettings), m_SiteId, false);

            if (InheritDisplayDefaultSettings) DefPubDisplaySettings = defSettings.DefPubDisplaySettings;
            if (InheritLicenseDefaultSettings) DefPubLicenseSettings = defSettings.DefPubLicenseSettings;
        }
        /// <summary>
        /// Loads ReplicateDisplaySettings and ReplicateLicenseSettings, which SerializePerSiteSett
        /// uses to choose its target node. On load, this method must therefore run before the
        /// per-site pass.
        /// </summary>
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            base.Serialize(bLoad, ref parentNode);

            RASSerialize.Property(this, bLoad, ref parentNode, "WinType");

            RASSerialize.Property(this, bLoad, ref parentNode, "ReplicateDisplaySettings", "RepDisplay");
            RASSerialize.Property(this, bLoad, ref parentNode, "ReplicateLicenseSettings", "RepLicensing");
        }

        internal override void SerializePerSiteSett(
            bool bLoad,
            ref XmlNode zeroSiteNode,
            ref XmlNode currSiteNode)
        {
            base.SerializePerSiteSett(bLoad, ref zeroSiteNode, ref currSiteNode);

            // Publish lists use names such as Server/item_0 and Server/item_1, counting from 0,
            // and they live only in the current site node.
            RASSerialize.List(this, bLoad, ref currSiteNode, "PublishFromServer", "Server/item_0", 0);
            RASSerialize.List(this, bLoad, ref currSiteNode, "PublishFromGroup", "Group/item_0", 0);

            RASSerialize.Property(this, bLoad, ref currSiteNode, "PublishFrom", "PublishType");
            RASSerialize.List(this, bLoad, ref currSiteNode, "ServerAttrs", "SrvAtt/item_0", 0);
            // Parameters, StartIn and Target are kept in the attribute entry whose ServerID is 0;
            // when no such entry exists, they are neither read nor written. The search runs after
            // the list step, so on save it looks through the freshly rebuilt SrvAtt element.
            XmlNode servAppAtt = currSiteNode.SelectSingleNode("SrvAtt/*[ServerID='0']");
            if (servAppAtt != null)
            {
                RASSerialize.Property(this, bLoad, ref servAppAtt, "Parameters");
                RASSerialize.Property(this, bLoad, ref servAppAtt, "StartIn", "Sartin");
                RASSerialize.Property(this, bLoad, ref servAppAtt, "Target");
            }

            // With replication on, the inherit flag and the settings block go to the zero-site
            // node; otherwise they go to the current site node. The same choice is made on load
            // and on save.
            XmlNode parentNodeToUse = ReplicateDisplaySettings ? zeroSiteNode : currSiteNode;
            RASSerialize.Property(this, bLoad, ref parentNodeToUse, "InheritDisplayDefaultSettings", "InheritDisplay");
            DefPubDisplaySettings.Serialize(bLoad, ref parentNodeToUse);

            parentNodeToUse = ReplicateLicenseSettings ? zeroSiteNode : currSiteNode;
            RASSerialize.Property(this, bLoad, ref parentNodeToUse, "InheritLicenseDefaultSettings", "InheritLicening");
            DefPubLicenseSettings.Serialize(bLoad, ref parentNodeToUse);
        }

        /// <summary>
        /// Compares the flags and ServerId in turn, then compares the two publish lists as sets.
        /// Except ignores order and duplicates, so {1, 2} and {2, 1, 1} match, while any element
        /// present on only one side returns -1.
        /// </summary>
        protected override int CompareToValues(RASBaseObj other)
        {
            int diff = base.CompareToValues(other);
            if (diff != 0) return diff;
            if (!(other is PubRDSApp)) return -1;
            PubRDSApp other_obj = (PubRDSApp)other;

            if ((diff = InheritDisplayDefaultSettings.CompareTo(other_obj.InheritDisplayDefaultSettings)) != 0) return diff;
            if ((diff = InheritLicenseDefaultSettings.CompareTo(other_obj.InheritLicenseDefaultSettings)) != 0) return diff;
            if ((diff = ReplicateDisplaySettings.CompareTo(other_obj.ReplicateDisplaySettings)) != 0) return diff;
            if ((diff = ReplicateLicenseSettings.CompareTo(other_obj.ReplicateLicenseSettings)) != 0) return diff;
            if ((diff = ServerId.CompareTo(other_obj.ServerId)) != 0) return diff;

            var publishFromServerDiff = PublishFromServer.Except(other_obj.PublishFromServer).Concat(other_obj.PublishFromServer.Except(PublishFromServer));
            if (publishFromServerDiff != null && publishFromServerDiff.Count() > 0) return -1;

            var publishFromGroupDiff = PublishFromGroup.Except(other_obj.PublishFromGroup).Concat(other_obj.PublishFromGroup.Except(PublishFromGroup));
            if (publishFromGroupDiff != null && publishFromGroupDiff.Count() > 0) return -1;

            return PublishFrom.CompareTo(other_obj.PublishFrom);
        }

        /// <summary>
        /// Each list contributes only its distinct count, so lists that are equal as sets, as
        /// CompareToValues judges them, give the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^ ServerId.GetHashCode() ^ PublishFrom.GetHashCode() ^ PublishFromGroup.Distinct().Count().GetHashCode()
                ^ PublishFromServer.Distinct().Count().GetHashCode() ^ ReplicateLicenseSettings.GetHashCode() ^ ReplicateDisplaySettings.GetHashCode() 
                ^ InheritDisplayDefaultSettings.GetHashCode() ^ InheritLicenseDefaultSettings.GetHashCode();
        }
    }
}
