/*
 * Describes a server entry that adds an enabled flag, a description and a site id to the Id and
 * name kept by RASBaseObj. Serialize moves those three values between the object and the XML node
 * in the direction bLoad selects. The comparison and hash build on the base ones, adding
 * description and enabled state and treating a null description as empty.
 */
using System;
using System.Management.Automation;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using System.DirectoryServices;
using System.Xml;

namespace PSAdmin
{
    public abstract class GenericServer : RASBaseObj
    {
        public string Server { get { return m_Name; } internal set { m_Name = value; } }
        public bool Enabled { get; internal set; }
        public string Description { get; internal set; }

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

        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "SiteId", "SiteID");
            RASSerialize.Property(this, bLoad, ref parentNode, "Enabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "Description", "Desc");
        }

        /// <summary>
        /// Base Id and name decide first. Then a non-GenericServer other sorts after this, then
        /// description, then Enabled, where false sorts before true.
        /// </summary>
        protected override int CompareToValues(RASBaseObj other)
        {
            int i = base.CompareToValues(other);

            if (i != 0)
            {
                return i;
            }

            if (!(other is GenericServer))
            {
                return -1;
            }

            GenericServer otherServer = (GenericServer)other;

            // Null and empty descriptions compare equal, and GetHashCode coalesces the same way so
            // objects that compare equal also hash alike.
            string desc = Description ?? string.Empty;
            string otherDesc = otherServer.Description ?? string.Empty;

            i = desc.CompareTo(otherDesc);
            if (i != 0)
            {
                return i;
            }

            i = Enabled.CompareTo(otherServer.Enabled);

            return i;
        }

        public override int GetHashCode()
        {
            string desc = Description ?? string.Empty;

            return base.GetHashCode() ^ desc.GetHashCode() ^ Enabled.GetHashCode();
        }
    }
}
