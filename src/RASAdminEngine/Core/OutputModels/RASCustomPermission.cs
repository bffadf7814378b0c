using System;
using System.Management.Automation;
using System.Xml;
using PSAdmin;
using RASAdminEngine.Core.Exceptions;

namespace RASAdminEngine.Core.OutputModels
{
    /// <summary>
    /// The rights an administrator may have on the objects of a category.
    /// </summary>
    [Flags]
    public enum RASPermission : uint
    {
        None = 0,
        View = 1,
        Modify = 2,
        Add = 4,
        Delete = 8,
    }

    /// <summary>
    /// An administrator's custom permissions, farm-wide ("Global"): the rights per category that RASAdmin's
    /// permissions node (one allow flag per area) cannot carry. Kept as the keys of the administrator's "custom" node.
    /// </summary>
    public class RASCustomPermission : RASBaseObj
    {
        public string Name
        {
            get { return m_Name; }
            internal set { m_Name = value; }
        }

        public RASPermission Farm { get; internal set; }
        public RASPermission Publishing { get; internal set; }
        public RASPermission Connection { get; internal set; }
        public RASPermission Sessions { get; internal set; }
        public RASPermission ClientManagement { get; internal set; }
        public RASPermission Policies { get; internal set; }

        /// <summary>
        /// The custom permissions held in the administrator object's XML (shared with it: Save writes them there).
        /// </summary>
        internal static RASCustomPermission Of(RASAdmin admin)
        {
            var permission = new RASCustomPermission();
            permission.Serialize(true, admin.GetXML(), admin.Id);
            return permission;
        }

        internal void Save()
        {
            Serialize(false, GetXML(), Id);
        }

        private void Serialize(bool bLoad, XmlDocument xmlDoc, uint objId)
        {
            uint siteId = 0;
            bool bLock = true;
            string error = "";
            if (!SerializeObject(bLoad, ref xmlDoc, ref objId, ref siteId, ref bLock, ref error))
                throw new RASException(error, ErrorCategory.InvalidResult);
        }

        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.Admin;
        }

        internal override string GetObjectTableDesc()
        {
            return "RAS Custom Permission";
        }

        internal override void LoadDefaultSetings()
        {
        }

        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            if (bLoad)
                RASSerialize.Property(this, bLoad, ref parentNode, "Name", "AdminName");

            XmlNode customNode = parentNode.SelectSingleNode("custom");
            if (customNode != null)
            {
                RASSerialize.Property(this, bLoad, ref customNode, "Farm", "farm");
                RASSerialize.Property(this, bLoad, ref customNode, "Publishing", "publishing");
                RASSerialize.Property(this, bLoad, ref customNode, "Connection", "connection");
                RASSerialize.Property(this, bLoad, ref customNode, "Sessions", "sessions");
                RASSerialize.Property(this, bLoad, ref customNode, "ClientManagement", "client");
                RASSerialize.Property(this, bLoad, ref customNode, "Policies", "policies");
            }
        }
    }
}
