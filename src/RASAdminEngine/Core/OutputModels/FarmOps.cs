using System;
using System.Globalization;
using System.Xml;
using PSAdmin;

namespace RASAdminEngine.Core.OutputModels
{
    /// <summary>
    /// The farm's licence, as the licensing server reports it.
    /// </summary>
    public class RASLicense
    {
        public bool Activated { get; internal set; }
        public string LicenseType { get; internal set; }

        internal RASLicense(XmlNode node)
        {
            RASSerialize.Property(this, true, ref node, "Activated");
            RASSerialize.Property(this, true, ref node, "LicenseType");
        }
    }

    /// <summary>
    /// The session of an administrator logged on to the farm.
    /// </summary>
    public class RASAdminSession
    {
        public uint Id { get; internal set; }
        public string User { get; internal set; }
        public DateTime LogonTime { get; internal set; }

        internal RASAdminSession(XmlNode node)
        {
            RASSerialize.Property(this, true, ref node, "Id", "ID");
            RASSerialize.Property(this, true, ref node, "User");
            LogonTime = DateTime.Parse(node["LogonTime"].InnerText, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
        }
    }

    /// <summary>
    /// The kinds of farm servers that run an agent (their table IDs).
    /// </summary>
    public enum RASServerType : uint
    {
        RDS = 1,
        VDIHost = 2,
        GW = 3,
        PA = 7,
    }

    public enum RASAgentLogLevel : uint
    {
        Standard = 0,
        Extended = 1,
        Verbose = 2,
    }

    /// <summary>
    /// The agent of a farm server.
    /// </summary>
    public class RASAgentInfo
    {
        public string Server { get; internal set; }
        public RASServerType ServerType { get; internal set; }
        public uint SiteId { get; internal set; }
        public string Version { get; internal set; }
        public RASAgentLogLevel LogLevel { get; internal set; }

        internal RASAgentInfo(XmlNode node)
        {
            RASSerialize.Property(this, true, ref node, "Server");
            RASSerialize.Property(this, true, ref node, "ServerType");
            RASSerialize.Property(this, true, ref node, "SiteId", "SiteID");
            RASSerialize.Property(this, true, ref node, "Version");
            RASSerialize.Property(this, true, ref node, "LogLevel");
        }
    }
}
