/*
 * An RDS server entry stored in the RDS table. Port, session limits, redirection, remote
 * execution, app monitoring and RemoteApps are not held by the class itself but are read and
 * written through a private RDSDefaultAgentSettings object. LoadDefaultSetings swaps that object
 * for the site default when InheritDefaultAgentSettings is set. Serialize writes the server name,
 * address and inherit flag, lets the agent object serialize itself into the same node, then writes
 * the printing and scanning flags. CompareToValues compares the agent settings only when they are
 * not inherited.
 */
using System;
using System.Xml;

namespace PSAdmin
{
    public class RDS : GenericServer
    {
        /// <summary>
        /// Backing store for the agent-level properties below. The constructor creates it, and
        /// LoadDefaultSetings can replace it, after which those properties read and write the
        /// replacement.
        /// </summary>
        private RDSDefaultAgentSettings DefAgentSett;

        public string DirectAddress { get; internal set; }
        public bool InheritDefaultAgentSettings { get; internal set; }
        public uint Port
        {
            get
            {
                return this.DefAgentSett.Port;
            }
            internal set
            {
                this.DefAgentSett.Port = value;
            }
        }
        public uint MaxSessions
        {
            get
            {
                return this.DefAgentSett.MaxSessions;
            }
            internal set
            {
                this.DefAgentSett.MaxSessions = value;
            }
        }
        public uint SessionTimeout
        {
            get
            {
                return this.DefAgentSett.SessionTimeout;
            }
            internal set
            {
                this.DefAgentSett.SessionTimeout = value;
            }
        }
        public uint SessionLogoffTimeout
        {
            get
            {
                return this.DefAgentSett.SessionLogoffTimeout;
            }
            internal set
            {
                this.DefAgentSett.SessionLogoffTimeout = value;
            }
        }
        public AllowURLAndMailRedirection AllowURLAndMailRedirection
        {
            get
            {
                return this.DefAgentSett.AllowURLAndMailRedirection;
            }
            internal set
            {
                this.DefAgentSett.AllowURLAndMailRedirection = value;
            }
        }

        public bool AllowRemoteExec
        {
            get
            {
                return this.DefAgentSett.AllowRemoteExec;
            }
            internal set
            {
                this.DefAgentSett.AllowRemoteExec = value;
            }
        }

        public bool EnableAppMonitoring
        {
            get
            {
                return this.DefAgentSett.EnableAppMonitoring;
            }
            internal set
            {
                this.DefAgentSett.EnableAppMonitoring = value;
            }
        }
        public bool UseRemoteApps
        {
            get
            {
                return this.DefAgentSett.UseRemoteApps;
            }
            internal set
            {
                this.DefAgentSett.UseRemoteApps = value;
            }
        }
        public bool EnablePrinting { get; internal set; }
        public bool EnableTWAIN { get; internal set; }
        public bool EnableWIA { get; internal set; }

        public RDS()
            : base()
        {
            DefAgentSett = new RDSDefaultAgentSettings();
        }
        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.RDS;
        }
        internal override void LoadDefaultSetings()
        {
            // When the flag is false nothing changes, and the object keeps its own agent settings.
            if (InheritDefaultAgentSettings)
            {
                BaseCmdletHelper BaseHelper = new BaseCmdletHelper();
                // Fetches the default agent settings for m_SiteId and casts them. The properties
                // backed by DefAgentSett then report those default values.
                DefAgentSett = (RDSDefaultAgentSettings)BaseHelper.GetDefaultListObject(m_SiteId, false);
            }
        }
        internal override string GetObjectTableDesc()
        {
            return "RDS";
        }
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            base.Serialize(bLoad, ref parentNode);
            // The Server value is stored under the tag Name.
            RASSerialize.Property(this, bLoad, ref parentNode, "Server", "Name");
            RASSerialize.Property(this, bLoad, ref parentNode, "DirectAddress", "Direct");
            RASSerialize.Property(this, bLoad, ref parentNode, "InheritDefaultAgentSettings", "UseDefAgentSett");
            // Agent settings are written into parentNode itself, between the inherit flag and the
            // printing flags, so their tags sit beside this object's own tags.
            DefAgentSett.Serialize(bLoad, ref parentNode);
            RASSerialize.Property(this, bLoad, ref parentNode, "EnablePrinting", "PrintingEnabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableTWAIN", "ScanningEnabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableWIA", "WiaEnabled");
        }
        protected override int CompareToValues(RASBaseObj other)
        {
            int ret;
            ret = base.CompareToValues(other);
            if (ret != 0)
                return ret;
            if (!(other is RDS))
                return -1;

            RDS o = (RDS)other;

            // Null addresses are treated as empty so the string comparison can run.
            string str1 = this.DirectAddress == null ? string.Empty : this.DirectAddress;
            string str2 = o.DirectAddress == null ? string.Empty : o.DirectAddress;
            ret = str1.CompareTo(str2);
            if (ret != 0)
                return ret;

            ret = InheritDefaultAgentSettings.CompareTo(o.InheritDefaultAgentSettings);
            if (ret != 0)
                return ret;

            // Both objects have the same inherit flag at this point. When it is set, the agent
            // settings, which LoadDefaultSetings takes from the site default, are skipped.
            // Example: two inheriting servers that differ only in Port pass this step with 0.
            if (!InheritDefaultAgentSettings)
            {
                ret = DefAgentSett.CompareTo(o.DefAgentSett);
                if (ret != 0)
                    return ret;
            }

            ret = EnablePrinting.CompareTo(o.EnablePrinting);
            if (ret != 0)
                return ret;
            ret = EnableTWAIN.CompareTo(o.EnableTWAIN);
            if (ret != 0)
                return ret;
            ret = EnableWIA.CompareTo(o.EnableWIA);
            return ret;
        }

        public override int GetHashCode()
        {
            string str1 = this.DirectAddress == null ? string.Empty : this.DirectAddress;
            // Agent settings are left out of the hash, so servers that compare equal while
            // inheriting still hash alike.
            return base.GetHashCode() ^ str1.GetHashCode() ^ InheritDefaultAgentSettings.GetHashCode() ^ EnablePrinting.GetHashCode() ^ EnableTWAIN.GetHashCode() ^ EnableWIA.GetHashCode();
        }
    }
}
