/*
 * A VDI pool kept as a list object. The RASBaseObj overrides name its database table and a label
 * for it, and Serialize moves the pool's site, enabled flag, description, name and member VM names
 * between the object and XML.
 */
using System.Collections.Generic;
using System.Xml;
using PSAdmin;

namespace RASAdminEngine.Core.OutputModels
{
    /// <summary>
    /// A VDI pool: a named group of VMs, kept as a list object of table RASObjects.VDIPool.
    /// </summary>
    public class VDIPool : RASBaseObj
    {
        /// <summary>
        /// Name and SiteId read and write the inherited m_Name and m_SiteId fields, so the base
        /// class and these properties share one value. Unlike the other properties, SiteId can also
        /// be set from outside the engine.
        /// </summary>
        public string Name { get { return m_Name; } internal set { m_Name = value; } }
        public uint SiteId { get { return m_SiteId; } set { m_SiteId = value; } }
        public bool Enabled { get; internal set; }
        public string Description { get; internal set; }
        internal List<VDIPoolMember> Members { get; set; } = new List<VDIPoolMember>();

        internal override uint GetDBTableID() { return (uint)RASObjects.VDIPool; }
        internal override string GetObjectTableDesc() { return "VDI Pool"; }
        /// <summary>
        /// Nothing is loaded here; a new pool keeps its property initial values, such as an empty
        /// Members list.
        /// </summary>
        internal override void LoadDefaultSetings() { }

        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "SiteId", "SiteID");
            RASSerialize.Property(this, bLoad, ref parentNode, "Enabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "Description", "Desc");
            RASSerialize.Property(this, bLoad, ref parentNode, "Name");
            RASSerialize.List(this, bLoad, ref parentNode, "Members", "Members/Member0000", 1);
        }
    }

    /// <summary>
    /// A member (VM) of a VDI pool.
    /// </summary>
    public class VDIPoolMember
    {
        public string Name { get; internal set; }

        public void Serialize(bool bLoad, XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Name");
        }
    }
}
