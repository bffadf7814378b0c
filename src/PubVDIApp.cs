/*
 * Models a published VDI application tied to a pool, with its guest matching mode and name rule.
 * It adds nothing to Serialize: all of its settings, including the inherited launch fields, are
 * stored per site in the current site node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PSAdmin
{
    public class PubVDIApp : PubApp
    {
        public uint PoolId { get; internal set; }
        public bool Persistent { get; internal set; }
        public VDIMatchingMode ConnectTo { get; internal set; }
        public VDINameRule NameRule { get; internal set; }
        internal List<PubVDIGuestObj> SelectedGuests { get; set; }

        public PubVDIApp()
        {
            Type = RASPubObjects.VDIApp;
            SelectedGuests = new List<PubVDIGuestObj>();
        }

        internal override string GetObjectTableDesc() { return "Published VDI Application"; }
        internal override void LoadDefaultSetings() { base.LoadDefaultSetings(); }
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            base.Serialize(bLoad, ref parentNode);
        }

        internal override void SerializePerSiteSett(bool bLoad, ref XmlNode zeroSiteNode, ref XmlNode currSiteNode)
        {
            base.SerializePerSiteSett(bLoad, ref zeroSiteNode, ref currSiteNode);

            RASSerialize.Property(this, bLoad, ref currSiteNode, "WinType");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "Parameters");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "StartIn", "Sartin");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "Target");

            RASSerialize.Property(this, bLoad, ref currSiteNode, "Persistent", "Prsistnt");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "PoolId", "PoolID");
            // ConnectTo is loaded before the check below, so on load the guest list is read only
            // when the stored mode is SpecificGuest.
            RASSerialize.Property(this, bLoad, ref currSiteNode, "ConnectTo", "MatchingMode");
            RASSerialize.Property(this, bLoad, ref currSiteNode, "NameRule");

            if (ConnectTo == VDIMatchingMode.SpecificGuest)
            {
                // bReplicate is false, so the list always uses the current site node. Entries are
                // named Guest0001 and upward, since the counter starts at 1. In other modes,
                // SelectedGuests is left as it is.
                RASSerialize.List(this, bLoad, false, ref zeroSiteNode, ref currSiteNode, "SelectedGuests", "SelectedGuests/Guest0000", 1);
            }
        }

        protected override int CompareToValues(RASBaseObj other)
        {
            int diff = base.CompareToValues(other);
            if (diff != 0) return diff;
            if (!(other is PubVDIApp)) return -1;
            PubVDIApp other_obj = (PubVDIApp)other;

            if ((diff = Persistent.CompareTo(other_obj.Persistent)) != 0) return diff;
            if ((diff = ConnectTo.CompareTo(other_obj.ConnectTo)) != 0) return diff;
            if ((diff = NameRule.CompareTo(other_obj.NameRule)) != 0) return diff;

            // Guest lists are compared as sets using the element type's equality, ignoring order
            // and duplicates. An element present on only one side returns -1, and PoolId decides
            // last.
            var selectedGuestsDiff = SelectedGuests.Except(other_obj.SelectedGuests).Concat(other_obj.SelectedGuests.Except(SelectedGuests));
            if (selectedGuestsDiff != null && selectedGuestsDiff.Count() > 0) return -1;

            return PoolId.CompareTo(other_obj.PoolId);
        }

        public override int GetHashCode() 
        {
            // SelectedGuests contributes only its distinct count, which keeps the hash in line
            // with the set comparison.
            return base.GetHashCode() ^ SelectedGuests.Distinct().Count().GetHashCode() ^ PoolId.GetHashCode() 
                    ^ Persistent.GetHashCode() ^ ConnectTo.GetHashCode() ^ NameRule.GetHashCode(); 
        }
    }
}
