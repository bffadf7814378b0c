/*
 * One VDI guest selected for a published desktop, identified by guest and host IDs and names plus
 * a type value. Serialize reads or writes each of these under its own short tag.
 */
using System;
using System.Xml;

namespace PSAdmin
{
    public class PubVDIGuestObj
    {
        public string VDIGuestId { get; internal set; }
        public string VDIGuestName { get; internal set; }
        public uint VDIHostId { get; internal set; }
        public string VDIHostName { get; internal set; }
        public uint Type { get; internal set; }

        public PubVDIGuestObj()
        {
        }

        public void Serialize(bool bLoad, XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIGuestId", "GuestID");
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIGuestName", "GuestName");
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIHostId", "HostID");
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIHostName", "HostName");
            RASSerialize.Property(this, bLoad, ref parentNode, "Type", "Typ");
        }

        public override bool Equals(object obj)
        {
            PubVDIGuestObj o = obj as PubVDIGuestObj;
            // Static string.Equals counts two nulls as equal, so guests with unset names or IDs
            // can still match.
            return o != null && string.Equals(VDIGuestId, o.VDIGuestId) && string.Equals(VDIGuestName, o.VDIGuestName) &&
                   VDIHostId == o.VDIHostId && string.Equals(VDIHostName, o.VDIHostName) && Type == o.Type;
        }
        public override int GetHashCode()
        {
            // Only the guest ID and host ID feed the hash, and both are also checked by Equals, so
            // equal guests always hash alike. A null ID hashes as an empty string.
            return (VDIGuestId ?? string.Empty).GetHashCode() ^ VDIHostId.GetHashCode();
        }
    }
}
