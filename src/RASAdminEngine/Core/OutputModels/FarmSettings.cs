/*
 * Holds farm settings objects that the generic-object layer loads from and saves to XML. Each
 * class returns its database table ID and description. Its Serialize maps properties to XML node
 * names, and bLoad chooses the direction. The authentication, session, allowed devices and
 * two-factor classes all return the Connection table ID, and the system, scanning and printing
 * classes return the System one. List properties go through RASSerialize.List with a path of a
 * container node and an item node name. RASLBSettings only gives RASLBSetting another name.
 */
using System.Collections.Generic;
using System.Xml;
using PSAdmin;

namespace RASAdminEngine.Core.OutputModels
{
    /// <summary>
    /// The load balancing settings: another name of RASLBSetting.
    /// </summary>
    public class RASLBSettings : RASLBSetting
    {
    }

    /// <summary>
    /// User authentication settings (generic table 23).
    /// </summary>
    public class RASAuthSettings : RASBaseGenericObj
    {
        public bool AllTrustedDomains { get; internal set; }
        public string Domain { get; internal set; }

        /// <summary>
        /// This ID is the same as that of the three other Connection-table classes below, so the
        /// class, not the ID, decides which nodes are read.
        /// </summary>
        internal override uint GetDBTableID() { return (uint)RASObjects.Connection; }
        internal override string GetObjectTableDesc() { return "RAS Authentication Settings"; }
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            // Each property name here matches its node name, so no second name is passed; where
            // they differ, the second argument gives the node name.
            RASSerialize.Property(this, bLoad, ref parentNode, "AllTrustedDomains");
            RASSerialize.Property(this, bLoad, ref parentNode, "Domain");
        }
    }

    /// <summary>
    /// Session settings of the farm's connections (generic table 23).
    /// </summary>
    public class RASSessionSetting : RASBaseGenericObj
    {
        public uint SessionTimeout { get; internal set; }
        public uint SessionLogoffTimeout { get; internal set; }

        internal override uint GetDBTableID() { return (uint)RASObjects.Connection; }
        internal override string GetObjectTableDesc() { return "RAS Session Settings"; }
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "SessionTimeout");
            RASSerialize.Property(this, bLoad, ref parentNode, "SessionLogoffTimeout");
        }
    }

    /// <summary>
    /// Restrictions on the client devices that may connect (generic table 23).
    /// </summary>
    public class RASAllowedDevicesSetting : RASBaseGenericObj
    {
        public bool Enabled { get; internal set; }
        public bool AllowClientWindows { get; internal set; }
        public bool AllowClientWeb { get; internal set; }

        internal override uint GetDBTableID() { return (uint)RASObjects.Connection; }
        internal override string GetObjectTableDesc() { return "RAS Allowed Devices Settings"; }
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            // Enabled is kept under AllowedDevicesEnabled, while the two client flags keep their
            // own names.
            RASSerialize.Property(this, bLoad, ref parentNode, "Enabled", "AllowedDevicesEnabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "AllowClientWindows");
            RASSerialize.Property(this, bLoad, ref parentNode, "AllowClientWeb");
        }
    }

    public enum TwoFactorAuthProvider : uint
    {
        None = 0,
        Deepnet = 1,
        Radius = 2,
    }

    /// <summary>
    /// Two-factor authentication settings and the lists they keep (generic table 23).
    /// </summary>
    public class TwoFactorAuthSetting : RASBaseGenericObj
    {
        public TwoFactorAuthProvider Provider { get; internal set; }
        public string Server { get; internal set; }
        public uint Port { get; internal set; }
        /// <summary>
        /// The lists start as empty lists, not null, before any load.
        /// </summary>
        public List<string> ExcludeClientIPs { get; internal set; } = new List<string>();
        public List<string> ExcludeMACs { get; internal set; } = new List<string>();
        public List<string> ExcludeGWIPs { get; internal set; } = new List<string>();
        public List<UserFilter> ExcludeUserGroups { get; internal set; } = new List<UserFilter>();
        public List<RadiusAttrInfo> RadiusAttributes { get; internal set; } = new List<RadiusAttrInfo>();

        internal override uint GetDBTableID() { return (uint)RASObjects.Connection; }
        internal override string GetObjectTableDesc() { return "RAS Two-Factor Authentication Settings"; }
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Provider", "TwoFAProvider");
            RASSerialize.Property(this, bLoad, ref parentNode, "Server", "TwoFAServer");
            RASSerialize.Property(this, bLoad, ref parentNode, "Port", "TwoFAPort");
            // Each path gives the container node, then the item node name. The gateway list reuses
            // the IP0000 item name under its own container, TwoFAExcludeGWIP.
            RASSerialize.List(this, bLoad, ref parentNode, "ExcludeClientIPs", "TwoFAExcludeIP/IP0000");
            RASSerialize.List(this, bLoad, ref parentNode, "ExcludeMACs", "TwoFAExcludeMAC/MAC0000");
            RASSerialize.List(this, bLoad, ref parentNode, "ExcludeGWIPs", "TwoFAExcludeGWIP/IP0000");
            // User groups and RADIUS attributes are lists of objects, not strings; RadiusAttrInfo
            // has its own Serialize for one item's node.
            RASSerialize.List(this, bLoad, ref parentNode, "ExcludeUserGroups", "TwoFAExcludeUsers/User0000");
            RASSerialize.List(this, bLoad, ref parentNode, "RadiusAttributes", "TwoFARadiusAttr/Attr0000");
        }
    }

    /// <summary>
    /// The client IP addresses excluded from two-factor authentication.
    /// </summary>
    public class AllowedIPs
    {
        /// <summary>
        /// Unlike the lists of TwoFactorAuthSetting, IP has no initializer, so it is null until
        /// set.
        /// </summary>
        public List<string> IP { get; internal set; }
    }

    /// <summary>
    /// A RADIUS attribute sent with two-factor authentication.
    /// </summary>
    public class RadiusAttrInfo
    {
        public string Name { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// The node comes by value and is passed by ref as a local, so if RASSerialize replaces the
        /// reference, the caller's variable is unchanged.
        /// </summary>
        public void Serialize(bool bLoad, XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Name");
            RASSerialize.Property(this, bLoad, ref parentNode, "Value");
        }

        /// <summary>
        /// Two attributes are equal when Name and Value both match by ordinal string comparison;
        /// two nulls match.
        /// </summary>
        public override bool Equals(object obj) { return obj is RadiusAttrInfo o && o.Name == Name && o.Value == Value; }
        /// <summary>
        /// Null hashes as empty, so a null Name hashes like an empty one. XOR makes a swapped pair
        /// hash alike: Name a with Value b gives the same hash as Name b with Value a.
        /// </summary>
        public override int GetHashCode() { return (Name ?? "").GetHashCode() ^ (Value ?? "").GetHashCode(); }
        /// <summary>
        /// Prints as Name=Value; a null part prints as empty.
        /// </summary>
        public override string ToString() { return Name + "=" + Value; }
    }

    /// <summary>
    /// System settings (generic table 26).
    /// </summary>
    public class RASSystemSettings : RASBaseGenericObj
    {
        public bool EnableCEIP { get; internal set; }
        public bool CheckForUpdates { get; internal set; }

        /// <summary>
        /// Returns the same table ID as the scanning and printing classes.
        /// </summary>
        internal override uint GetDBTableID() { return (uint)RASObjects.System; }
        internal override string GetObjectTableDesc() { return "RAS System Settings"; }
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableCEIP");
            RASSerialize.Property(this, bLoad, ref parentNode, "CheckForUpdates");
        }
    }

    /// <summary>
    /// Scanning redirection settings (generic table 26).
    /// </summary>
    public class RASScanningSettings : RASBaseGenericObj
    {
        public bool EnableTWAIN { get; internal set; }
        public bool EnableWIA { get; internal set; }

        internal override uint GetDBTableID() { return (uint)RASObjects.System; }
        internal override string GetObjectTableDesc() { return "RAS Scanning Settings"; }
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            // Both properties keep different node names: EnableTWAIN is under ScanningEnabled and
            // EnableWIA under WiaEnabled.
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableTWAIN", "ScanningEnabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableWIA", "WiaEnabled");
        }
    }

    /// <summary>
    /// Printing settings and the fonts installed automatically (generic table 26).
    /// </summary>
    public class RASPrintingSettings : RASBaseGenericObj
    {
        public PrnNameFormat PrinterNameFormat { get; internal set; }
        public bool RemoveClientNameFromPrinterName { get; internal set; }
        public bool RemoveSessionNumberFromPrinterName { get; internal set; }
        public List<string> AutoInstallFonts { get; internal set; } = new List<string>();

        internal override uint GetDBTableID() { return (uint)RASObjects.System; }
        internal override string GetObjectTableDesc() { return "RAS Printing Settings"; }
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            // The format and the two printer-name flags are kept under short node names;
            // PrinterNameFormat holds a PrnNameFormat value in PrnNameFma.
            RASSerialize.Property(this, bLoad, ref parentNode, "PrinterNameFormat", "PrnNameFma");
            RASSerialize.Property(this, bLoad, ref parentNode, "RemoveClientNameFromPrinterName", "RemClientName");
            RASSerialize.Property(this, bLoad, ref parentNode, "RemoveSessionNumberFromPrinterName", "RemSessionNumber");
            // Fonts live under the AutoInstallFonts container with Font0000 as the item name; the
            // property starts as an empty list.
            RASSerialize.List(this, bLoad, ref parentNode, "AutoInstallFonts", "AutoInstallFonts/Font0000");
        }
    }
}
