/*
 * Describes a published VDI desktop, adding a pool ID, a persistence flag, a matching mode, a
 * naming rule and a list of selected guests to the base desktop. Serialize writes display settings
 * such as Width and Height at object level. SerializePerSiteSett writes the pool, matching and
 * guest settings per site. CompareToValues checks these fields in turn and compares guests as sets
 * using PubVDIGuestObj equality.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

namespace PSAdmin
{
    public class PubVDIDesktop : PubDesktop
    {
        public uint PoolId { get; internal set; }
        public bool Persistent { get; internal set; }
        public VDIMatchingMode ConnectTo { get; internal set; }
        public VDINameRule NameRule { get; internal set; }
        public List<PubVDIGuestObj> SelectedGuests { get; set; }

        public PubVDIDesktop()
            : base()
        {
            Type = RASPubObjects.VDIDesktop;
            // The guest list starts empty so the set comparison and hash below have a list to work
            // on after construction.
            SelectedGuests = new List<PubVDIGuestObj>();
        }

        internal override string GetObjectTableDesc()
        {
            return "Published VDI Desktop";
        }

        internal override void LoadDefaultSetings()
        {
            base.LoadDefaultSetings();
        }

        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            base.Serialize(bLoad, ref parentNode);
            RASSerialize.Property(this, bLoad, ref parentNode, "Width");
            RASSerialize.Property(this, bLoad, ref parentNode, "Height");
            RASSerialize.Property(this, bLoad, ref parentNode, "AllowMultiMonitor");
            RASSerialize.Property(this, bLoad, ref parentNode, "UseAvailableArea");
        }

        internal override void SerializePerSiteSett(bool bLoad, ref XmlNode zeroSiteNode, ref XmlNode currSiteNode)
        {
            base.SerializePerSiteSett(bLoad, ref zeroSiteNode, ref currSiteNode);
            // The stored tag names differ from the property names here, for example Prsistnt for
            // Persistent and PoolID for PoolId.
            RASSerialize.Property(this, bLoad, ref currSiteNode, "Persistent", "Prsistnt");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "PoolId", "PoolID");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "ConnectTo", "MatchingMode");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "NameRule");
            // Unlike the other per-site calls, the guest list is given both the zero-site node and
            // the current-site node.
            RASSerialize.List(this, bLoad, false, ref zeroSiteNode, ref currSiteNode, "SelectedGuests", "SelectedGuests/Guest0000",1);
        }

        protected override int CompareToValues(RASBaseObj other)
        {
            int ret;
            ret = base.CompareToValues(other);
            if (ret != 0)
                return ret;
            if (!(other is PubVDIDesktop))
                return -1;
            PubVDIDesktop o = (PubVDIDesktop)other;
            ret = Persistent.CompareTo(o.Persistent);
            if (ret != 0)
                return ret;
            ret = ConnectTo.CompareTo(o.ConnectTo);
            if (ret != 0)
                return ret;
            ret = NameRule.CompareTo(o.NameRule);
            if (ret != 0)
                return ret;
           // Except relies on PubVDIGuestObj.Equals and GetHashCode, so two guests match only when
           // all five fields agree. Any guest without a match on the other side yields -1.
           var selectedGuestsDiff = SelectedGuests.Except(o.SelectedGuests).Concat(o.SelectedGuests.Except(SelectedGuests));
            if ((selectedGuestsDiff != null) && (selectedGuestsDiff.Count() > 0))
                return -1;
            // PoolId is compared last, once every other per-site field has tied.
            ret =   PoolId.CompareTo(o.PoolId);
            return ret;
        }

        public override int GetHashCode()
        {
            // Guests add only their distinct count to the hash, so the same set of guests in any
            // order hashes alike.
            return base.GetHashCode() ^ SelectedGuests.Distinct().Count().GetHashCode() ^ PoolId.GetHashCode()  ^ Persistent.GetHashCode() ^  ConnectTo.GetHashCode() ^ NameRule.GetHashCode();
        }
    }
}
