/*
 * Common base for RAS objects. It keeps Id, name, site id, the XML document the object belongs to
 * and whether it was obtained with a lock. SerializeObject drives loading and saving, and
 * subclasses plug into it through Serialize, SerializePerSiteSett and LoadDefaultSetings. It also
 * supplies ordering and equality: subclasses extend CompareToValues, and the object type only
 * breaks ties.
 */
using System;
using System.Management.Automation;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using System.DirectoryServices;
using System.Xml;
using System.Xml.Schema;
using System.Runtime.Serialization;

namespace PSAdmin
{
    public abstract class RASBaseObj : IComparable<RASBaseObj>, IComparable
    {
        public uint Id { get; internal set;}
        protected string m_Name;
        protected uint m_SiteId;
        XmlDocument m_xmlDoc = null;
        bool m_bObtainedWithLock = false;

        internal bool IsObtainedWithLock()
        {
            return m_bObtainedWithLock;
        }

        internal XmlDocument GetXML()
        {
            return m_xmlDoc;
        }

        internal void SetXML(XmlDocument xmlDoc)
        {
            m_xmlDoc = xmlDoc;
        }

        internal string GetObjectName()
        {
            return m_Name;
        }

        /// <summary>
        /// On load the ref arguments are copied into the fields; on save the fields are copied back
        /// out, so one call shape serves both directions. Serialization starts from the /RootXML
        /// node. A SerializationException from either pass becomes a false result, with its message
        /// plus GetObjectTableDesc() placed in error.
        /// </summary>
        internal bool SerializeObject(bool bLoad, ref XmlDocument xmlDoc, ref uint objId, ref uint objSiteId, ref bool bLock, ref string error, bool hasPerSiteSett = false)
        {
            if (bLoad)
            {
                Id = objId;
                m_xmlDoc = xmlDoc;
                m_bObtainedWithLock = bLock;
                m_SiteId = objSiteId;
            }
            else
            {
                objId = Id;
                xmlDoc = m_xmlDoc;
                bLock = m_bObtainedWithLock;
                objSiteId = m_SiteId;
            }

            XmlNode currXmlNode = xmlDoc.SelectSingleNode("/RootXML");

            try
            {
                Serialize(bLoad, ref currXmlNode);
            }
            catch (System.Runtime.Serialization.SerializationException SerEx)
            {
                error = SerEx.Message + " for " + GetObjectTableDesc();
                return false;
            }

            if (hasPerSiteSett)
            {
                // A site id of 0 is resolved to the session's current site. If that is also 0,
                // both XPath queries select the same node.
                uint siteId = objSiteId;
                if (siteId == 0)
                {
                    siteId = RASSession.m_RemoteSettings.GetCurrentSiteId();
                }

                XmlNode zeroSiteNode = currXmlNode.SelectSingleNode("//PerSiteSett/*[SiteID='0']");
                XmlNode currSiteNode = currXmlNode.SelectSingleNode("//PerSiteSett/*[SiteID='" + siteId + "']");

                // With no node for the resolved site, the per-site pass is skipped. zeroSiteNode
                // is passed as found and can be null.
                if (currSiteNode != null)
                {
                    try
                    {
                        SerializePerSiteSett(bLoad, ref zeroSiteNode, ref currSiteNode);
                    }
                    catch (System.Runtime.Serialization.SerializationException SerEx)
                    {
                        error = SerEx.Message + " for " + GetObjectTableDesc();
                        return false;
                    }
                }
            }

            // Runs only after both passes succeed, and only when the object was not obtained with
            // a lock.
            if (!bLock)
            {
                LoadDefaultSetings();
            }

            return true;
        }

        internal abstract void LoadDefaultSetings();

        internal virtual void SerializePerSiteSett(bool bLoad, ref XmlNode zeroSiteNode, ref XmlNode currSiteNode)
        {
            return;
        }

        internal abstract uint GetDBTableID();

        internal abstract string GetObjectTableDesc();

        protected abstract void Serialize(bool bLoad, ref XmlNode parentNode);

        //////IComparable methods//////
        public int CompareTo(object obj)
        {
            // Null is allowed and compares as less than this object; any other non-RASBaseObj
            // argument throws.
            if (obj != null && !(obj is RASBaseObj))
            {
                throw new ArgumentException("Object must be of type RASBaseObj.");
            }

            return CompareTo(obj as RASBaseObj);
        }

        /// <summary>
        /// Field values decide first. CompareTypes runs only on a tie, so objects of different
        /// classes with equal values still differ.
        /// </summary>
        public int CompareTo(RASBaseObj other)
        {
            int i = CompareToValues(other);

            if (i == 0)
            {
                i = CompareTypes(other);
            }

            return i;
        }

        protected virtual int CompareToValues(RASBaseObj other)
        {
            if (other == null)
            {
                return 1;
            }

            int i = Id.CompareTo(other.Id);
            if (i != 0)
            {
                return i;
            }

            string name = m_Name ?? string.Empty;
            string otherName = other.m_Name ?? string.Empty;

            i = name.CompareTo(otherName);

            return i;
        }

        /// <summary>
        /// A derived type sorts after its base: this as base and other as derived gives -1, and the
        /// reverse gives 1. Unrelated types are ordered by a culture-sensitive comparison of their
        /// full names.
        /// </summary>
        protected int CompareTypes(RASBaseObj other)
        {
            int i = 0;

            Type objType = this.GetType();
            Type otherType = other.GetType();

            if (otherType.IsSubclassOf(objType))
            {
                i = -1;
            }
            else if (objType.IsSubclassOf(otherType))
            {
                i = 1;
            }
            else if (objType != otherType)
            {
                i = objType.FullName.CompareTo(otherType.FullName);
            }

            return i;
        }

        /// <summary>
        /// Equality means CompareTo returns 0, so both the values and the exact type must match.
        /// Null or a non-RASBaseObj argument becomes null through as and yields false, since
        /// CompareToValues returns 1.
        /// </summary>
        public override bool Equals(object obj)
        {
            return CompareTo(obj as RASBaseObj) == 0;
        }

        /// <summary>
        /// Hashes only Id and name, with a null name treated as empty. Subclasses XOR their own
        /// fields onto this.
        /// </summary>
        public override int GetHashCode()
        {
            string name = m_Name ?? string.Empty;

            return Id.GetHashCode() ^ name.GetHashCode();
        }
    }
}
