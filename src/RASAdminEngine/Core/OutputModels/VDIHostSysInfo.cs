/*
 * Plain data for a VDI host's status, read from or written to XML: the host, its guests, and the
 * processes running in each guest. Each class's Serialize passes its own properties to
 * RASSerialize.Property and its child list to RASSerialize.List, with bLoad choosing the
 * direction. The XML nesting therefore follows the classes: a host node holds entries under
 * Guests/Guest0000 paths, and each guest holds entries under Apps/App0000 paths. Setters are
 * internal, so code outside the engine can only read these values.
 */
using System.Collections.Generic;
using System.Xml;
using PSAdmin;

namespace RASAdminEngine.Core.OutputModels
{
    /// <summary>
    /// The status of a VDI host: its guests as the hypervisor runs them (CRemoteSettings.GetVDIHostStatus).
    /// </summary>
    public class VDIHostSysInfo
    {
        public uint VDIHostId { get; internal set; }
        public string Server { get; internal set; }
        /// <summary>
        /// Starts as an empty list, so a host object that has not been loaded reports no guests
        /// instead of null.
        /// </summary>
        public List<VDIHostSysInfoGuest> Guests { get; internal set; } = new List<VDIHostSysInfoGuest>();

        internal void Serialize(bool bLoad, XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIHostId", "VDIHostID");
            RASSerialize.Property(this, bLoad, ref parentNode, "Server");
            RASSerialize.List(this, bLoad, ref parentNode, "Guests", "Guests/Guest0000", 1);
        }
    }

    /// <summary>
    /// A guest of a VDI host, with its user session and the processes running in it.
    /// </summary>
    public class VDIHostSysInfoGuest
    {
        public string Id { get; internal set; }
        public string Name { get; internal set; }
        public VMState State { get; internal set; }
        public string User { get; internal set; }
        public VDISessionState SessionState { get; internal set; }
        /// <summary>
        /// Starts empty for the same reason as the host's Guests list, so a guest with no processes
        /// gives an empty list.
        /// </summary>
        public List<VDIHostSysInfoGuestApp> Apps { get; internal set; } = new List<VDIHostSysInfoGuestApp>();

        public void Serialize(bool bLoad, XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Id", "ID");
            RASSerialize.Property(this, bLoad, ref parentNode, "Name");
            RASSerialize.Property(this, bLoad, ref parentNode, "State");
            RASSerialize.Property(this, bLoad, ref parentNode, "User");
            RASSerialize.Property(this, bLoad, ref parentNode, "SessionState");
            RASSerialize.List(this, bLoad, ref parentNode, "Apps", "Apps/App0000", 1);
        }
    }

    /// <summary>
    /// A process running in a VDI guest.
    /// </summary>
    public class VDIHostSysInfoGuestApp
    {
        public uint ProcessId { get; internal set; }
        public string Name { get; internal set; }

        public void Serialize(bool bLoad, XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "ProcessId", "PID");
            RASSerialize.Property(this, bLoad, ref parentNode, "Name");
        }
    }
}
