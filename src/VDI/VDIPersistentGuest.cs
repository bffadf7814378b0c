/*
 * Represents a persistent VDI guest record that is read from and written to XML through one
 * Serialize method, whose property-to-element list serves both loading and saving depending on
 * bLoad. The creation and last-used dates are exposed as DateTime values converted from stored
 * Unix-time numbers. Ordering and hashing combine the base object's values with the guest and host
 * names, the user, the host id, the state and both timestamps.
 */
using System;
using System.Xml;
using PSAdmin;

namespace PSAdmin
{
    public class VDIPersistentGuest : RASBaseObj
    {
        /// <summary>
        /// Backed by the inherited m_Name field rather than its own storage, so base-class code
        /// reading m_Name sees the guest name.
        /// </summary>
        public string VDIGuestName
        {
            get { return m_Name; }
            internal set { m_Name = value; }
        }
        public uint SiteId
        {
            get { return m_SiteId; }
            set { m_SiteId = value; }
        }
        public string VDIGuestId            { get; internal set; }
        public uint VDIHostId               { get; internal set; }
        public string VDIHostName           { get; internal set; }
        public string Username              { get; internal set; }
        /// <summary>
        /// Computed from TimeCreated on every read and has no setter, so the stored number must
        /// change for this date to change.
        /// </summary>
        public DateTime TimeCreatedDate
        {
            get
            {
                return RASSession.FromUnixTime(TimeCreated);
            }
        }

        public DateTime LastUsedDate
        {
            get
            {
                return RASSession.FromUnixTime(LastUsed);
            }
        }
        
        /// <summary>
        /// These raw Unix-time values back LastUsedDate and TimeCreatedDate, and only serialization
        /// and internal code can set them.
        /// </summary>
        internal uint LastUsed              { get; set; }
        internal uint TimeCreated           { get; set; }
        internal uint State                 { get; set; }

        internal override void LoadDefaultSetings()
        {
            return;
        }

        internal override uint GetDBTableID()
        {
            //we dont save VDI Pers Guests in the gw db
            return uint.MaxValue;
        }

        internal override string GetObjectTableDesc()
        {
            return "VDI Persistent Guest";
        }

        /// <summary>
        /// A call with one name uses it as both property and element name; a second argument names
        /// the XML element instead, so VDIGuestId maps to GuestID and Username maps to User.
        /// </summary>
        protected override void Serialize(
            bool bLoad,
            ref System.Xml.XmlNode parentNode
            )
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIGuestId", "GuestID");
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIGuestName", "GuestName");
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIHostId", "HostID");
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIHostName", "HostName");
            RASSerialize.Property(this, bLoad, ref parentNode, "State");
            RASSerialize.Property(this, bLoad, ref parentNode, "Username", "User");
            RASSerialize.Property(this, bLoad, ref parentNode, "LastUsed");
            RASSerialize.Property(this, bLoad, ref parentNode, "TimeCreated");
        }

        protected override int CompareToValues(RASBaseObj other)
        {
            int r;
            r = base.CompareToValues(other);
            if (r != 0)
            {
                return r;
            }

            // When the base values are equal but other is not a guest, this guest sorts first.
            if (!(other is VDIPersistentGuest))
            {
                return -1;
            }
            VDIPersistentGuest obj = (VDIPersistentGuest)other;

            // Null strings become empty, so a null name and an empty name compare equal and
            // CompareTo is never handed null.
            string strGuestName = this.VDIGuestName ?? String.Empty;
            r = strGuestName.CompareTo(obj.VDIGuestName ?? String.Empty);
            if (r != 0)
            {
                return r;
            }
            string strHostName = this.VDIHostName ?? String.Empty;
            r = strHostName.CompareTo(obj.VDIHostName ?? String.Empty);
            if (r != 0)
            {
                return r;
            }
            string strUserName = this.Username ?? String.Empty;
            r = strUserName.CompareTo(obj.Username ?? String.Empty);
            if (r != 0)
            {
                return r;
            }

            // The numeric fields break remaining ties in this order; with equal names and LastUsed
            // of 100 versus 200, the result is negative.
            r = VDIHostId.CompareTo(obj.VDIHostId);
            if (r != 0)
            {
                return r;
            }

            r = State.CompareTo(obj.State);
            if (r != 0)
            {
                return r;
            }
            r = LastUsed.CompareTo(obj.LastUsed);
            if (r != 0)
            {
                return r;
            }
            r = TimeCreated.CompareTo(obj.TimeCreated);
            return r;
        }

        public override int GetHashCode()
        {
            // This uses the same null-to-empty mapping as CompareToValues, so a null name and an
            // empty name also produce the same hash.
            string strGuestName = this.VDIGuestName ?? String.Empty;
            string strHostName = this.VDIHostName ?? String.Empty;
            string strUserName = this.Username ?? String.Empty;

            return base.GetHashCode() ^
                strGuestName.GetHashCode() ^
                strUserName.GetHashCode() ^
                strHostName.GetHashCode() ^
                VDIHostId.GetHashCode() ^
                State.GetHashCode() ^
                LastUsed.GetHashCode() ^
                TimeCreated.GetHashCode();
        }
    }
}
