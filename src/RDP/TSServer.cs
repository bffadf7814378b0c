/*
 * Defines two configuration objects that are read from and written to XML through RASSerialize and
 * can be ordered and hashed by value. RDSDefaultAgentSettings holds agent defaults, and RDSGroup
 * holds a named, enableable list of server ids. Each Serialize uses one bLoad flag for both
 * directions, so a single list of calls fixes which properties are read or written and under which
 * XML names. Each CompareToValues first takes the base comparison, then walks its own fields in a
 * fixed order and returns the first non-zero result.
 */
using System;
using System.Management.Automation.Runspaces;

using PSAdmin;
using System.Collections.Generic;
namespace PSAdmin
{
    /// <summary>
    /// Its table id comes from RASDefaultObjects, while RDSGroup takes its id from RASObjects.
    /// </summary>
    public class RDSDefaultAgentSettings : RASBaseGenericObj
    {
        public uint SiteId
        {
            get { return m_SiteId;  }
            // The setter is internal and writes the inherited m_SiteId field, so the site id lives
            // in base-class storage.
            internal set { m_SiteId = value; }
        }
        public uint Port                            { get; internal set; }
        public uint MaxSessions                     { get; internal set; }
        public uint SessionTimeout                  { get; internal set; }
        public uint SessionLogoffTimeout            { get; internal set; }
        public AllowURLAndMailRedirection AllowURLAndMailRedirection { get; internal set; }
        public bool AllowRemoteExec                 { get; internal set; }
        public bool EnableAppMonitoring             { get; internal set; }
        public bool UseRemoteApps                   { get; internal set; }

        internal override uint GetDBTableID()       { return (uint)RASDefaultObjects.RDSAgentSettings; }
        internal override string GetObjectTableDesc(){ return "RDS Agent Settings"; }

        internal override void Serialize(
            bool bLoad,
            ref System.Xml.XmlNode parentNode
            )
        {
            // The last argument is the XML name when it differs from the property name: Port is
            // stored as PortRDP, and calls with no such argument use the property's own name.
            RASSerialize.Property(this, bLoad, ref parentNode, "Port", "PortRDP" );
            RASSerialize.Property(this, bLoad, ref parentNode, "MaxSessions");
            RASSerialize.Property(this, bLoad, ref parentNode, "SessionTimeout");
            RASSerialize.Property(this, bLoad, ref parentNode, "SessionLogoffTimeout");
            RASSerialize.Property(this, bLoad, ref parentNode, "AllowURLAndMailRedirection", "URLREdirEnabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "AllowRemoteExec", "AllowClientCmd");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableAppMonitoring", "AppMonitor");
            RASSerialize.Property(this, bLoad, ref parentNode, "UseRemoteApps");
        }

        protected override int CompareToValues( RASBaseGenericObj other)
        {
            int r;
            r = base.CompareToValues(other);
            if (r != 0)
            {
                return r;
            }

            // A value of another type always gives -1, whichever object is on the left.
            if (!(other is RDSDefaultAgentSettings))
            {
                return -1;
            }

            RDSDefaultAgentSettings obj = (RDSDefaultAgentSettings)other;

            // Fields are compared in declaration order and the first difference decides: Port 10
            // against Port 20 returns a negative value at once, and no later field is examined.
            r = Port.CompareTo(obj.Port);
            if( r != 0 )
            {
                return r;
            }
            r = MaxSessions.CompareTo(obj.MaxSessions);
            if( r != 0 )
            {
                return r;
            }
            r = SessionTimeout.CompareTo(obj.SessionTimeout);
            if( r != 0 )
            {
                return r;
            }
            r = SessionLogoffTimeout.CompareTo(obj.SessionLogoffTimeout);
            if (r != 0)
            {
                return r;
            }
            r = AllowURLAndMailRedirection.CompareTo(obj.AllowURLAndMailRedirection);
            if (r != 0)
            {
                return r;
            }
            r = AllowRemoteExec.CompareTo(obj.AllowRemoteExec);
            if( r != 0 )
            {
                return r;
            }
            r = EnableAppMonitoring.CompareTo(obj.EnableAppMonitoring);
            if( r != 0 )
            {
                return r;
            }
            r = UseRemoteApps.CompareTo(obj.UseRemoteApps);

            return r;
        }

        public  override int GetHashCode()
        {
            // The fields are combined by XOR without the base hash, so equal contributions cancel:
            // a uint hashes to its own value, and Port 5 with MaxSessions 5 together add 0.
            return Port.GetHashCode()                  ^
                   MaxSessions.GetHashCode()           ^
                   SessionLogoffTimeout.GetHashCode()  ^
                   SessionTimeout.GetHashCode()        ^
                   AllowURLAndMailRedirection.GetHashCode() ^
                   AllowRemoteExec.GetHashCode() ^
                   EnableAppMonitoring.GetHashCode() ^
                   UseRemoteApps.GetHashCode();
        }
    }

    /// <summary>
    /// A group of servers referenced by uint id, with a name and an enabled flag.
    /// </summary>
    public class RDSGroup : RASBaseObj
    {
        public string Name
        {
            get { return m_Name;  }
            internal set { m_Name = value; }
        }
        public bool Enabled                   { get; internal set; }
        public List<uint> RDSIds              { get; internal set; }
        public uint SiteId
        {
            get
            {
                return m_SiteId;
            }
            set
            {
                m_SiteId = value;
            }
        }
        /// <summary>
        /// The list starts empty, so Serialize and callers can add ids without a null check.
        /// </summary>
        public RDSGroup() { RDSIds = new List<uint>(); }

        protected override void Serialize(
            bool bLoad,
            ref System.Xml.XmlNode parentNode
            )
        {
            // On load and on save, RDSIds maps to the nested path Servers/Servers0000/Servers, and
            // it is handled before Name and Enabled.
            RASSerialize.List(this, bLoad, ref parentNode, "RDSIds", "Servers/Servers0000/Servers", 1);
            RASSerialize.Property(this, bLoad, ref parentNode, "Name");
            RASSerialize.Property(this, bLoad, ref parentNode, "Enabled");
        }

        internal override uint GetDBTableID()         { return (uint)RASObjects.RDSGroup; }
        /// <summary>
        /// A group has no defaults to load, so the method returns at once.
        /// </summary>
        internal override void LoadDefaultSetings()   { return; }
        internal override string GetObjectTableDesc() { return "RDS Group"; }
        protected override int CompareToValues(RASBaseObj other)
        {
            int r;

            r = base.CompareToValues(other);
            if( r != 0 )
            {
                return r;
            }

            if (!(other is RDSGroup))
            {
                return -1;
            }

            RDSGroup obj = (RDSGroup)other;
            // Beyond the base result, this override compares only Enabled; Name and RDSIds are not
            // compared here.
            r = Enabled.CompareTo(obj.Enabled);
            return r;
        }

        public override int GetHashCode()
        {
            // Only Enabled is added to the base hash, which matches the single field compared
            // above.
            return base.GetHashCode()  ^ 
                Enabled.GetHashCode();
        }
    }
}
