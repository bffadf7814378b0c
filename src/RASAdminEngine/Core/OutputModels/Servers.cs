/*
 * Models site default settings for RDS and gateways, and the status the farm reports for servers
 * and sites. Load asks the remote settings object for an object's status XML and throws
 * RASException on failure; the root node it returns is then handed to the constructor of the
 * matching info class. Those constructors read fields through RASSerialize, and RDSSysInfo walks
 * nested session and application nodes to build its lists.
 */
using System.Collections.Generic;
using System.Management.Automation;
using System.Xml;
using PSAdmin;
using RASAdminEngine.Core.Exceptions;

namespace RASAdminEngine.Core.OutputModels
{
    /// <summary>
    /// The RDS default settings of a site: the RDS default agent settings (table 28).
    /// </summary>
    public class RDSDefaultSiteSettings : RDSDefaultAgentSettings
    {
    }

    /// <summary>
    /// The gateway default settings of a site (default object of table 110).
    /// </summary>
    public class GWDefaultSiteSettings : RASBaseGenericObj
    {
        /// <summary>
        /// Reads and writes the base object's m_SiteId field.
        /// </summary>
        public uint SiteId { get { return m_SiteId; } internal set { m_SiteId = value; } }
        public bool EnableGWPort { get; internal set; }
        public uint GWPort { get; internal set; }
        public bool EnableRDP { get; internal set; }
        public uint RDPPort { get; internal set; }
        public bool EnableSSL { get; internal set; }
        public uint SSLPort { get; internal set; }
        public bool EnableHTML5 { get; internal set; }
        public uint HTML5Port { get; internal set; }

        internal override uint GetDBTableID() { return (uint)RASObjects.GWDefaultSettings; }
        internal override string GetObjectTableDesc() { return "Gateway Default Settings"; }

        /// <summary>
        /// Only the enable flags and ports are serialized; SiteId is not among the elements.
        /// </summary>
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableGWPort");
            RASSerialize.Property(this, bLoad, ref parentNode, "GWPort");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableRDP");
            RASSerialize.Property(this, bLoad, ref parentNode, "RDPPort");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableSSL");
            RASSerialize.Property(this, bLoad, ref parentNode, "SSLPort");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableHTML5");
            RASSerialize.Property(this, bLoad, ref parentNode, "HTML5Port");
        }
    }

    /// <summary>
    /// The status of a farm server, as the farm reports it (Sett_GetServerStatus).
    /// </summary>
    public class ServerSysInfo
    {
        public string Server { get; internal set; }
        public uint SiteId { get; internal set; }
        public string AgentState { get; internal set; }

        internal ServerSysInfo(XmlNode node)
        {
            RASSerialize.Property(this, true, ref node, "Server");
            // The element is named SiteID, while the property is SiteId.
            RASSerialize.Property(this, true, ref node, "SiteId", "SiteID");
            RASSerialize.Property(this, true, ref node, "AgentState");
        }

        /// <summary>
        /// The status the farm reports for the object of that table and ID.
        /// </summary>
        internal static XmlNode Load(RASObjects table, uint id)
        {
            XmlDocument xmlDoc = new XmlDocument();
            string error = "";
            // RASSession.m_RemoteSettings must already be set, which Session.IsConnected also
            // checks; on a false return, the text in error goes into the exception message.
            if (!RASSession.m_RemoteSettings.GetServerStatus((uint)table, id, ref xmlDoc, ref error))
            {
                throw new RASException("Failed to retrieve status - " + error, ErrorCategory.InvalidResult);
            }
            // Returns the root element, not the document; a reply with no root element gives null.
            return xmlDoc.DocumentElement;
        }
    }

    /// <summary>
    /// Adds nothing to the base fields; the subclass only gives the status its own type.
    /// </summary>
    public class GWSysInfo : ServerSysInfo
    {
        internal GWSysInfo(XmlNode node) : base(node) { }
    }

    public class PASysInfo : ServerSysInfo
    {
        internal PASysInfo(XmlNode node) : base(node) { }
    }

    public class RDSSysInfo : ServerSysInfo
    {
        /// <summary>
        /// Filled once in the constructor; a node without Sessions/Session children leaves the list
        /// empty.
        /// </summary>
        public List<RDSSysInfoSession> Sessions { get; } = new List<RDSSysInfoSession>();

        internal RDSSysInfo(XmlNode node) : base(node)
        {
            // The path is relative to the server node, so only its own Sessions child is searched.
            foreach (XmlNode session in node.SelectNodes("Sessions/Session"))
            {
                Sessions.Add(new RDSSysInfoSession(session));
            }
        }
    }

    public class RDSSysInfoSession
    {
        public uint SessionId { get; internal set; }
        public string User { get; internal set; }
        /// <summary>
        /// Filled from Apps/App nodes in the constructor, one entry per node, and empty when there
        /// are none.
        /// </summary>
        public List<RDSSSysInfoSessionApp> Apps { get; } = new List<RDSSSysInfoSessionApp>();

        internal RDSSysInfoSession(XmlNode node)
        {
            RASSerialize.Property(this, true, ref node, "SessionId", "SessionID");
            RASSerialize.Property(this, true, ref node, "User");
            foreach (XmlNode app in node.SelectNodes("Apps/App"))
            {
                // Each App node needs PID and Name children: if one is missing, the indexer
                // returns null and the read throws, and uint.Parse throws on text that is not an
                // unsigned number.
                Apps.Add(new RDSSSysInfoSessionApp { ProcessId = uint.Parse(app["PID"].InnerText), Name = app["Name"].InnerText });
            }
        }
    }

    public class RDSSSysInfoSessionApp
    {
        public uint ProcessId { get; internal set; }
        public string Name { get; internal set; }
    }

    public class SiteSysInfo
    {
        public string Name { get; internal set; }
        public uint SiteId { get; internal set; }
        public uint PAs { get; internal set; }
        public uint RDSs { get; internal set; }
        public uint GWs { get; internal set; }

        /// <summary>
        /// Every field is read from an element of the same name, except SiteId, which is stored as
        /// SiteID.
        /// </summary>
        internal SiteSysInfo(XmlNode node)
        {
            RASSerialize.Property(this, true, ref node, "Name");
            RASSerialize.Property(this, true, ref node, "SiteId", "SiteID");
            RASSerialize.Property(this, true, ref node, "PAs");
            RASSerialize.Property(this, true, ref node, "RDSs");
            RASSerialize.Property(this, true, ref node, "GWs");
        }
    }
}
