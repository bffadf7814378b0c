/*
 * Base for objects that load and save themselves to an XML settings document, and that order and
 * compare by value first and then by type.
 */
using System;
using System.Xml;

namespace PSAdmin
{
    public abstract class RASBaseGenericObj : IComparable<RASBaseGenericObj>, IComparable
    {
        private bool m_bObtainedWithLock = false;
        private XmlDocument m_xmlDoc;
        internal IntPtr m_RawData = IntPtr.Zero;
        protected uint m_SiteId = 0;
        internal abstract uint GetDBTableID();
        internal abstract string GetObjectTableDesc();

        internal abstract void Serialize(bool bLoad, ref XmlNode parentNode);
        internal bool IsObtainedWithLock() { return m_bObtainedWithLock; }

        /// <summary>
        /// Releases the native buffer held in m_RawData, if one was set, when the object is
        /// finalized.
        /// </summary>
        ~RASBaseGenericObj()
        {
            if (m_RawData != IntPtr.Zero)
                CRemoteSettingsDLL.Sett_FreeMem(m_RawData);
        }
       
        /// <summary>
        /// On load, the caller's document, lock flag and site ID are stored; on save, they are
        /// handed back through the ref parameters, so saving relies on an earlier load of the same
        /// object. Either way, Serialize starts at the /RootXML element. A SerializationException
        /// becomes a false return, with its message and the object description placed in error;
        /// other exceptions pass through.
        /// </summary>
        internal bool SerializeObject(bool bLoad, ref XmlDocument xmlDoc, ref uint objSiteId, ref bool bLock, ref string error)
        {
            if (bLoad)
            {
                m_bObtainedWithLock = bLock;
                m_xmlDoc = xmlDoc;
                m_SiteId = objSiteId;
            }
            else
            {
                bLock = m_bObtainedWithLock;
                xmlDoc = m_xmlDoc;
                objSiteId = m_SiteId;
            }

            XmlNode parentNode = xmlDoc.SelectSingleNode("/RootXML");

            try
            {
                Serialize(bLoad, ref parentNode);
            }
            catch (System.Runtime.Serialization.SerializationException ex)
            {
                error = ex.Message + " for " + GetObjectTableDesc();
                return false;
            }
            return true;
        }

        #region IComparable<RASBaseGenericObj> Members

        public int CompareTo(object obj)
        {
            if (obj != null && (!(obj is RASBaseGenericObj)))
                throw new ArgumentException("Object must be of type RASBaseGenericObj.");

            return CompareTo(obj as RASBaseGenericObj);
        }

        /// <summary>
        /// Values decide first, and types are compared only on a tie, so Equals is true just when
        /// both agree. Here, a null other gets 1 from CompareToValues.
        /// </summary>
        public int CompareTo(RASBaseGenericObj other)
        {
            int diff = CompareToValues(other);

            if (diff == 0) diff = CompareTypes(other);

            return diff;
        }

        protected virtual int CompareToValues(RASBaseGenericObj other)
        {
            if (other == null) return 1;
            return 0;
        }

        /// <summary>
        /// A base type sorts before its subclasses, and unrelated types sort by full name.
        /// </summary>
        protected int CompareTypes(RASBaseGenericObj other)
        {
            int diff = 0;
            Type type = this.GetType();
            Type other_type = other.GetType();

            if (other_type.IsSubclassOf(type))
            {
                diff = -1;
            }
            else if (type.IsSubclassOf(other_type))
            {
                diff = 1;
            }
            else if (type != other_type)
            {
                diff = type.FullName.CompareTo(other_type.FullName);
            }

            return diff;
        }

        #endregion

        public override bool Equals(object obj) { return (CompareTo((obj as RASBaseGenericObj)) == 0); }

        public override int GetHashCode() { return GetType().GetHashCode(); }
    }
}
