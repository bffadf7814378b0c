/*
 * Load-balancer settings stored in the LoadBalancer table: a list of excluded CPU entries, counter
 * switches, reconnect options, and timeout and limit values. Serialize handles all fourteen
 * properties directly under the given node in one fixed pass, with bLoad choosing the direction.
 * The class overrides neither CompareToValues nor GetHashCode, so those come from
 * RASBaseGenericObj.
 */
using System.Collections.Generic;
using System.Xml;

namespace PSAdmin
{
    public class RASLBSetting : RASBaseGenericObj
    {
        public List<string> CPUExcludeList { get; internal set; }
        public bool Method { get; internal set; }
        public bool CPUCounter { get; internal set; }
        public bool MemoryCounter { get; internal set; }
        public bool SessionsCounter { get; internal set; }
        public bool ReconnectDisconnect { get; internal set; }
        public bool ReconnectUsingIPOnly { get; internal set; }
        public bool ReconnectUser { get; internal set; }
        public bool DisableRDSLB { get; internal set; }
        public uint DeadTimeout { get; internal set; }
        public uint RefreshTimeout { get; internal set; }
        public bool TrigValue { get; internal set; }
        public uint ConnReqMax { get; internal set; }
        public bool RepLB { get; internal set; }

        public RASLBSetting()
            : base()
        {
            // The exclude list starts empty so a load can fill it and callers can enumerate it
            // before any load.
            CPUExcludeList = new List<string>();
        }

        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.LoadBalancer;
        }
        internal override string GetObjectTableDesc()
        {
            return "RAS Loadbalancer settings";
        }
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            // The exclude list goes through CSVList with no separate tag name and '*' as its
            // character argument, rather than the List call used for ID lists elsewhere.
            RASSerialize.CSVList(this, bLoad, ref parentNode, "CPUExcludeList", null, '*');
            RASSerialize.Property(this, bLoad, ref parentNode, "Method");
            RASSerialize.Property(this, bLoad, ref parentNode, "CPUCounter");
            RASSerialize.Property(this, bLoad, ref parentNode, "MemoryCounter");
            RASSerialize.Property(this, bLoad, ref parentNode, "SessionsCounter");
            RASSerialize.Property(this, bLoad, ref parentNode, "ReconnectDisconnect");
            RASSerialize.Property(this, bLoad, ref parentNode, "ReconnectUsingIPOnly");
            RASSerialize.Property(this, bLoad, ref parentNode, "ReconnectUser");
            RASSerialize.Property(this, bLoad, ref parentNode, "DisableRDSLB");
            // Both timeouts and ConnReqMax are unsigned, so they cannot hold negative values.
            RASSerialize.Property(this, bLoad, ref parentNode, "DeadTimeout");
            RASSerialize.Property(this, bLoad, ref parentNode, "RefreshTimeout");
            RASSerialize.Property(this, bLoad, ref parentNode, "TrigValue");
            RASSerialize.Property(this, bLoad, ref parentNode, "ConnReqMax");
            RASSerialize.Property(this, bLoad, ref parentNode, "RepLB");
        }
    }
}
