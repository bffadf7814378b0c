using System;
using System.Management.Automation;
using System.Security.Principal;
using System.DirectoryServices.AccountManagement;

namespace PSAdmin
{
    public enum RASObjects : uint
    {
        None = 0x00,
        RDS = 0x01,
        GW = 0x02,
        RDSGroup = 0x06,
        Site = 0x07,
        PA = 0x0a,
        VDIHost = 0x0b,
        Admin = 0x0c,
        VDITemplate = 0x0d
    }

    public abstract class RASBaseObj : RASBaseGenericObj
    {
        public string OID { get; internal set; }
        public string Name { get; internal set; }

        public override int GetHashCode() { return base.GetHashCode() ^ OID.GetHashCode() ^ Name.GetHashCode(); }

        protected override int CompareToValues(RASBaseGenericObj other)
        {
            int diff = 0;
            RASBaseObj other_obj = other as RASBaseObj;

            if ((diff = base.CompareToValues(other)) != 0) return diff;
            if (other_obj == null) return -1;

            if ((diff = OID.CompareTo(other_obj.OID)) != 0) return diff;
            return Name.CompareTo(other_obj.Name);
        }
    }
}
