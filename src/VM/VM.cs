// The VM list (CRemoteSettings.GetVMList) is <RootXML><VM>...</VM>...</RootXML>; each <VM> holds the keys
// ID, VDIHostID, SiteID, Name, State, AllVMState, PoolID, IP, TemplateType, OSVersion, OSType, RDPPort,
// AgentVersion, ClientOS, OSx64 and OSMajorVersion (numbers and enums as unsigned integers, flags as 0/1).
using System;
using System.Xml;

namespace PSAdmin
{
    /// <summary>
    /// Virtual machine on a VDI host, as listed by the hypervisor
    /// </summary>
    public class VM : RASBaseGenericObj
    {
        /// <summary>
        /// The VM ID is a string loaded from the ID key, unlike the numeric host and site IDs
        /// beside it.
        /// </summary>
        public string Id                    { get; internal set; }
        public uint VDIHostId               { get; internal set; }
        /// <summary>
        /// Held in m_SiteId; Serialize names this property, so loading SiteID passes through the
        /// internal setter.
        /// </summary>
        public uint SiteId
        {
            get
            {
                return m_SiteId;
            }
            internal set
            {
                m_SiteId = value;
            }
        }
        public string Name                  { get; internal set; }
        public VMState State                { get; internal set; }
        public string PoolId                { get; internal set; }
        /// <summary>
        /// A thin wrapper over the internal m_IP member, which holds the address.
        /// </summary>
        public string IP
        {
            get { return m_IP; }
            internal set { m_IP = value; }
        }
        /// <summary>
        /// Derived from TemplateType rather than loaded itself: any nonzero value marks a template,
        /// so 0 gives false and 1 or 2 give true.
        /// </summary>
        public bool IsTemplate
        {
            get { return m_TemplateType != 0; }
        }
        internal uint AllVMState            { get; set; }

        /// <summary>
        /// These internal m_ members are loaded from keys without the m_ prefix, as the name pairs
        /// in Serialize show.
        /// </summary>
        internal string m_IP                { get; set; }
        internal uint m_TemplateType        { get; set; }
        internal string m_OSVersion         { get; set; }
        internal OSType m_OSType            { get; set; }
        internal uint m_RDPPort             { get; set; }
        internal string m_AgentVersion      { get; set; }
        internal bool m_ClientOS            { get; set; }
        internal bool m_OSx64               { get; set; }
        internal uint m_OSMajorVersion      { get; set; }

        internal override uint GetDBTableID() { return uint.MaxValue; }
        internal override string GetObjectTableDesc() { return "VM"; }

        /// <summary>
        /// Loads one VM node by calling Serialize with bLoad set to true.
        /// </summary>
        internal void LoadVMdetails(ref XmlNode vmNode)
        {
            Serialize(true, ref vmNode);
        }

        /// <summary>
        /// Each call pairs a property with its XML key, and where only one name is given it serves
        /// as both. Property names are plain strings here, so renaming a property means changing
        /// its string too.
        /// </summary>
        internal override void Serialize(
            bool bLoad,
            ref XmlNode parentNode
            )
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Id", "ID");
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIHostId", "VDIHostID");
            RASSerialize.Property(this, bLoad, ref parentNode, "SiteId", "SiteID");
            RASSerialize.Property(this, bLoad, ref parentNode, "Name");
            RASSerialize.Property(this, bLoad, ref parentNode, "State");
            RASSerialize.Property(this, bLoad, ref parentNode, "AllVMState");
            RASSerialize.Property(this, bLoad, ref parentNode, "PoolId", "PoolID");
            RASSerialize.Property(this, bLoad, ref parentNode, "IP");
            RASSerialize.Property(this, bLoad, ref parentNode, "m_TemplateType", "TemplateType");
            RASSerialize.Property(this, bLoad, ref parentNode, "m_OSVersion", "OSVersion");
            RASSerialize.Property(this, bLoad, ref parentNode, "m_OSType", "OSType");
            RASSerialize.Property(this, bLoad, ref parentNode, "m_RDPPort", "RDPPort");
            RASSerialize.Property(this, bLoad, ref parentNode, "m_AgentVersion", "AgentVersion");
            RASSerialize.Property(this, bLoad, ref parentNode, "m_ClientOS", "ClientOS");
            RASSerialize.Property(this, bLoad, ref parentNode, "m_OSx64", "OSx64");
            RASSerialize.Property(this, bLoad, ref parentNode, "m_OSMajorVersion", "OSMajorVersion");
        }

        /// <summary>
        /// Orders VMs by the base comparison, then by Id, VDIHostId, SiteId, Name, State and
        /// PoolId, stopping at the first difference, with null strings counted as empty. IP,
        /// template type and the OS fields are not compared, so two VMs that differ only in IP
        /// compare as 0.
        /// </summary>
        protected override int CompareToValues(RASBaseGenericObj other)
        {
            int r;
            r = base.CompareToValues(other);
            if (r != 0)
            {
                return r;
            }

            // When the base rates a non-VM other as equal, the result is always -1, placing this
            // VM first.
            if (!(other is VM))
            {
                return -1;
            }
            VM obj = (VM)other;

            string strId = this.Id ?? String.Empty;
            // string.CompareTo uses the current culture, so the order of IDs and names can change
            // with the culture.
            r = strId.CompareTo(obj.Id ?? String.Empty);
            if (r != 0)
            {
                return r;
            }

            r = VDIHostId.CompareTo(obj.VDIHostId);
            if (r != 0)
            {
                return r;
            }

            r = SiteId.CompareTo(obj.SiteId);
            if (r != 0)
            {
                return r;
            }

            string strName = this.Name ?? String.Empty;
            r = strName.CompareTo(obj.Name ?? String.Empty);
            if (r != 0)
            {
                return r;
            }

            r = State.CompareTo(obj.State);
            if (r != 0)
            {
                return r;
            }

            string strPoolId = this.PoolId ?? String.Empty;
            r = strPoolId.CompareTo(obj.PoolId ?? String.Empty);
            return r;
        }

        /// <summary>
        /// Hashes the same six fields the comparison uses, taking null strings as empty so that
        /// null and "" hash alike. XOR lets equal values cancel: VDIHostId 3 and SiteId 3 give 3 ^
        /// 3 = 0, the same as if both were 0.
        /// </summary>
        public override int GetHashCode()
        {
            string strId = this.Id ?? String.Empty;
            string strName = this.Name ?? String.Empty;
            string strPoolId = this.PoolId ?? String.Empty;

            return strId.GetHashCode() ^
                   VDIHostId.GetHashCode() ^
                   SiteId.GetHashCode() ^
                   strName.GetHashCode() ^
                   State.GetHashCode() ^
                   strPoolId.GetHashCode();
        }
    }
}
