/*
 * A site entry in the Site table whose name is kept in the base class's m_Name field. Serialize
 * writes that name together with the licensing flag, which goes under the tag Master.
 */
using System.Xml;

namespace PSAdmin
{
    public class Site : RASBaseObj
    {
        public string Name
        {
            get
            {
                return m_Name;
            }
            internal set
            {
                m_Name = value;
            }
        }
        public bool LicensingSite { get; internal set; }

        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.Site;
        }
        internal override string GetObjectTableDesc()
        {
            return "RAS Site";
        }
        /// <summary>
        /// Sites have no default settings to load, so this does nothing.
        /// </summary>
        internal override void LoadDefaultSetings()
        {
        }
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Name");
            RASSerialize.Property(this, bLoad, ref parentNode, "LicensingSite", "Master");
        }
    }
}
