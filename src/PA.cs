/*
 * Models a Publishing Agent server for the farm database layer. It returns its table ID and
 * description and sets no defaults. It adds its own XML fields to those that the base class
 * serializes.
 */
using System;
using System.Xml;

namespace PSAdmin
{
    // A Publishing Agent (table 7): its place in the site's agent order and whether it is the master.
    public class PA : GenericServer
    {
        public uint Priority { get; internal set; }
        public bool IsMaster { get; internal set; }

        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.PA;
        }
        internal override void LoadDefaultSetings()
        {
        }
        internal override string GetObjectTableDesc()
        {
            return "Publishing Agent";
        }
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            base.Serialize(bLoad, ref parentNode);
            // The base fields go first; Server is kept under node Name, and IsMaster under Master.
            RASSerialize.Property(this, bLoad, ref parentNode, "Server", "Name");
            RASSerialize.Property(this, bLoad, ref parentNode, "Priority");
            RASSerialize.Property(this, bLoad, ref parentNode, "IsMaster", "Master");
        }
    }
}
