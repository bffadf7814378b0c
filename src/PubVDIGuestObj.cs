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
    }
}
