/*
 * Holds site-level VDI settings for persistent guests: a time in seconds, a replicate flag and a
 * server-guests flag. Serialize maps them to the short XML names PersTime, RepPG and SvrTmplts.
 * CompareToValues and GetHashCode use the same three fields after the base class.
 */
using System;
using System.Xml;
using PSAdmin;

namespace PSAdmin
{
    public class VDISettings : RASBaseGenericObj
    {
        /// <summary>
        /// These bounds are static fields; this class never checks PersistentTimeSec against them
        /// itself.
        /// </summary>
        public static UInt32 PERS_REMOVAL_DURATION_NEVER = 0;
        public static UInt32 PERS_REMOVAL_DURATION_MIN = 3600;
        public static UInt32 PERS_REMOVAL_DURATION_MAX = 86313600;

        public uint SiteId
        {
            get
            {
                return m_SiteId;
            }
            // Unlike most properties here, SiteId and PersistentTimeSec have public setters.
            set
            {
                m_SiteId = value;
            }
        }
        public bool ReplicatePersistentSettings { get; internal set; }
        public bool EnableServerGuests { get; internal set; }
        public UInt32 PersistentTimeSec { get; set; }

        internal override uint GetDBTableID() { return (uint)RASObjects.VDI; }
        internal override string GetObjectTableDesc() { return "VDI Persistent Guest Info"; }

        internal override void Serialize(
            bool bLoad,
            ref System.Xml.XmlNode parentNode
            )
        {
            // The short second arguments are the XML element names, so renaming a property leaves
            // the stored name unchanged.
            RASSerialize.Property(this, bLoad, ref parentNode, "PersistentTimeSec", "PersTime");
            RASSerialize.Property(this, bLoad, ref parentNode, "ReplicatePersistentSettings", "RepPG");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableServerGuests", "SvrTmplts");
        }

        protected override int CompareToValues(RASBaseGenericObj other)
        {
            int r;
            r = base.CompareToValues(other);
            if (r != 0)
            {
                return r;
            }

            if (!(other is VDISettings))
            {
                return -1;
            }
            VDISettings obj = (VDISettings)other;

            // Comparison order is PersistentTimeSec, EnableServerGuests,
            // ReplicatePersistentSettings, and the first difference decides.
            r = PersistentTimeSec.CompareTo(obj.PersistentTimeSec);
            if (r != 0)
            {
                return r;
            }

            r = EnableServerGuests.CompareTo(obj.EnableServerGuests);
            if (r != 0)
            {
                return r;
            }
            r = ReplicatePersistentSettings.CompareTo(obj.ReplicatePersistentSettings);

            return r;
        }

        public override int GetHashCode()
        {
            // Unlike VDIGuestDefaulSettings, this hash includes the base hash.
            return base.GetHashCode() ^
                   ReplicatePersistentSettings.GetHashCode() ^
                   PersistentTimeSec.GetHashCode() ^
                   EnableServerGuests.GetHashCode();
        }
    }
}
