/*
 * Represents a VDI guest VM together with its per-guest connection settings. The timeout,
 * disconnect and protocol properties read and write through a VDIGuestDefaulSettings instance, so
 * those values live in that object and not in fields of the guest. A guest is built empty or from
 * an existing VM, can take another guest's settings when their ids match, and is read from or
 * written to XML by Serialize. After serializing, the settings object is replaced with the site
 * defaults unless the guest overrides them. CompareToValues and GetHashCode treat null strings as
 * empty.
 */
using System;
using PSAdmin;

namespace PSAdmin
{
    public class VDIGuest : VM
    {
        internal const string FakeUnitTestId        = "fake_guest_agent_for_integration_testing";
        internal const string FakeUnitTestId2       = "fake_guest_agent_for_integration_testing_2";

        /// <summary>
        /// Backs the five settings properties. Serialize replaces the whole object when
        /// OverrideDefaultGuestSettings is false, so a reference taken earlier no longer points at
        /// the guest's settings.
        /// </summary>
        private VDIGuestDefaulSettings DefGuestSett;


        public uint ConnectionTimeout
        {
            get { return DefGuestSett.ConnectionTimeout;   }
            internal set { DefGuestSett.ConnectionTimeout = value;}
        }
        public uint OnDisconnectTimeout
        {
            get { return DefGuestSett.OnDisconnectTimeout; }
            internal set { DefGuestSett.OnDisconnectTimeout = value;}
        }
        public uint EndSessionTimeout
        {
            get { return DefGuestSett.EndSessionTimeout; }
            internal set { DefGuestSett.EndSessionTimeout = value; }
        }
        public VDIDisconnectMode OnDisconnectMode
        {
            get { return DefGuestSett.OnDisconnectMode;    }
            internal set { DefGuestSett.OnDisconnectMode = value;}
        }
        public VDIGuestProtocol Protocol
        {
            get { return DefGuestSett.Protocol;            }
            internal set { DefGuestSett.Protocol = value;}
        }
        /// <summary>
        /// When this is false, Serialize swaps DefGuestSett for the site settings after every load
        /// or save.
        /// </summary>
        public bool OverrideDefaultGuestSettings          { get; internal set; }
        public string ComputerName						{ get; internal set; }
        public bool IgnoreGuest							{ get; internal set; }
        public string OSVersion
        {
            get { return m_OSVersion;    }
            internal set { m_OSVersion = value;}
        }
        public OSType OSType
        {
            get { return m_OSType; }
            internal set { m_OSType = value;}
        }
        /// <summary>
        /// Port reads and writes the inherited m_RDPPort, the same storage the copy constructor
        /// fills from the source VM.
        /// </summary>
        public uint Port
        {
            get { return m_RDPPort; }
            internal set { m_RDPPort = value;}
        }
        public string AgentVersion
        {
            get { return  m_AgentVersion; }
            internal set { m_AgentVersion = value;}
        }


        public VDIGuest()
        {
            // Each guest gets its own settings instance from the helper, so changing a timeout on
            // one guest leaves every other guest's instance untouched.
            DefGuestSett = new VDICmdletHelper().GetNewDefGuestSettings();
        }

        public VDIGuest(
            VM  otherVM
            )
        {
            // Copies identity, state and OS data from the given VM, including protected fields
            // that have no public setter here. ComputerName, IgnoreGuest and
            // OverrideDefaultGuestSettings keep their defaults. otherVM must not be null, because
            // it is dereferenced on the next line.
            DefGuestSett = new VDICmdletHelper().GetNewDefGuestSettings();
            SiteId          = otherVM.SiteId; 
            Id              = otherVM.Id;
            VDIHostId       = otherVM.VDIHostId; 
            Name            = otherVM.Name;
            State           = otherVM.State;
            PoolId          = otherVM.PoolId;
            AllVMState      = otherVM.AllVMState;
            OSVersion       = otherVM.m_OSVersion;
            OSType          = otherVM.m_OSType;
            Port            = otherVM.m_RDPPort;
            m_IP            = otherVM.m_IP;
            AgentVersion    = otherVM.m_AgentVersion;
            m_TemplateType  = otherVM.m_TemplateType;
            m_ClientOS      = otherVM.m_ClientOS;
            m_OSx64         = otherVM.m_OSx64;
            m_OSMajorVersion= otherVM.m_OSMajorVersion;

        }

        internal override string GetObjectTableDesc()
        {
            return "VDI Guest"; 
        }

        /// <summary>
        /// Does nothing for null or for a guest with a different Id. When the ids match, only the
        /// settings are copied; name, state and OS data stay as they are.
        /// </summary>
        public void CopySettings(VDIGuest otherGuest)
        {
            if (otherGuest == null)
            {
                return;
            }
            if (!this.Id.Equals(otherGuest.Id))
            {
                return;
            }

            OverrideDefaultGuestSettings    = otherGuest.OverrideDefaultGuestSettings;
            ComputerName                    = otherGuest.ComputerName;
            IgnoreGuest                     = otherGuest.IgnoreGuest;
            Port                            = otherGuest.Port;
            ConnectionTimeout               = otherGuest.ConnectionTimeout ;
            OnDisconnectTimeout             = otherGuest.OnDisconnectTimeout ;
            OnDisconnectMode                = otherGuest.OnDisconnectMode ;
            EndSessionTimeout               = otherGuest.EndSessionTimeout;
            Protocol                        = otherGuest.Protocol;
        }

        /// <summary>
        /// parentNode is passed by value, so any node the ref calls below swap in stays local to
        /// this method.
        /// </summary>
        public void Serialize(
            bool bLoad,
            System.Xml.XmlNode parentNode
            )
        {
            // OverrideDefaultGuestSettings is handled first so that on load its value is already
            // set when the check at the end runs.
            RASSerialize.Property(this, bLoad, ref parentNode, "OverrideDefaultGuestSettings", "OvrDef");
            RASSerialize.Property(this, bLoad, ref parentNode, "ComputerName");
            RASSerialize.Property(this, bLoad, ref parentNode, "IgnoreGuest", "Ignore");
            RASSerialize.Property(this, bLoad, ref parentNode, "Port");
            RASSerialize.Property(this, bLoad, ref parentNode, "Id", "ID");
            RASSerialize.Property(this, bLoad, ref parentNode, "Name", "DisplayName");
            // The five settings are serialized by the settings object, which uses a
            // VDIDefaultSettings child node when one exists.
            DefGuestSett.Serialize(bLoad, ref parentNode);

            // On load this throws away the per-guest values just read, and on save it runs after
            // they were written. Either way, the guest then reports the site's settings for
            // SiteId.
            if( !OverrideDefaultGuestSettings )
            {
                GenericCmdletHelper Helper = new GenericCmdletHelper();
                DefGuestSett = (VDIGuestDefaulSettings)Helper.GetGenObjSettings(typeof(VDIGuestDefaulSettings), SiteId, false);
            }
            
        }

        protected override int CompareToValues( RASBaseGenericObj other)
        {
            int r;
            r = base.CompareToValues(other);
            if (r != 0)
            {
                return r;
            }

            if (!(other is VDIGuest))
            {
                return -1;
            }
            VDIGuest obj = (VDIGuest)other;

            // Null and empty strings compare as equal because both sides fall back to
            // String.Empty. The order is ComputerName, OSVersion, IP, AgentVersion, the two flags,
            // OSType, the settings object and then Port.
            string strComputerName = this.ComputerName ?? String.Empty;
            r = strComputerName.CompareTo(obj.ComputerName ?? String.Empty);
            if (r != 0)
            {
                return r;
            }

            string strOSVersion = this.OSVersion ?? String.Empty;
            r = strOSVersion.CompareTo(obj.OSVersion ?? String.Empty);
            if (r != 0)
            {
                return r;
            }
            
            string strIP = this.IP ?? String.Empty;
            r = strIP.CompareTo( obj.IP ?? String.Empty);
            if (r != 0)
            {
                return r;
            }

            string strAgent = this.AgentVersion ?? String.Empty;
            r = strAgent.CompareTo(obj.AgentVersion ?? String.Empty);
            if (r != 0)
            {
                return r;
            }

            r = OverrideDefaultGuestSettings.CompareTo(obj.OverrideDefaultGuestSettings);
            if (r != 0)
            {
                return r;
            }
            r = IgnoreGuest.CompareTo(obj.IgnoreGuest);
            if (r != 0)
            {
                return r;
            }

            r = OSType.CompareTo(obj.OSType);
            if (r != 0)
            {
                return r;
            }

            // The settings objects are compared with their own CompareTo, so timeouts, mode and
            // protocol take part in the ordering.
            r = DefGuestSett.CompareTo(obj.DefGuestSett);
            if (r != 0)
            {
                return r;
            }

            r = Port.CompareTo(obj.Port);
            
            return r;
        }

        public override int GetHashCode()
        {
            // Uses the same null-to-empty mapping as CompareToValues, so a null and an empty
            // ComputerName hash alike. DefGuestSett is not part of the hash.
            string strComputerName = this.ComputerName ?? String.Empty;
            string strOSVersion = this.OSVersion ?? String.Empty;
            string strAgentVersion = this.AgentVersion ?? String.Empty;
            string strIP = this.IP ?? String.Empty;
            return base.GetHashCode()                  ^
                   strComputerName.GetHashCode()       ^
                   OverrideDefaultGuestSettings.GetHashCode()    ^
                   IgnoreGuest.GetHashCode()           ^
                   strOSVersion.GetHashCode()          ^
                   strAgentVersion.GetHashCode()       ^
                   strIP.GetHashCode()                 ^
                   OSType.GetHashCode()                ^
                   Port.GetHashCode()                  ;
        }

    }
}
