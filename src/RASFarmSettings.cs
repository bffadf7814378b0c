/*
 * Holds the farm-wide name and the direct-RDP licensing exclusion setting and maps them to the
 * "FarmName" and "LicensingExcludeDirectRDP" XML elements. It is stored under the Connection table
 * id. Comparison and hashing cover both strings, with null treated as empty.
 */
using System;
using System.Xml;

namespace PSAdmin
{
    public class RASFarmSettings : RASBaseGenericObj
    {

        #region Properties
        public string Name { get; internal set; }
        public string ExcludeDirectRDP { get; internal set; }

        #endregion

        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.Connection;
        }

        internal override string GetObjectTableDesc()
        {
            return "RAS Farm Settings";
        }

        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Name", "FarmName");
            RASSerialize.Property(this, bLoad, ref parentNode, "ExcludeDirectRDP", "LicensingExcludeDirectRDP");
        }

        #region Compose methods
        /// <summary>
        /// The base values are compared first, and a non-RASFarmSettings other returns -1. Name is
        /// then compared before ExcludeDirectRDP, and the first non-zero string comparison is the
        /// result.
        /// </summary>
        protected override int CompareToValues(RASBaseGenericObj other)
        {
            int valueCompare = base.CompareToValues(other);
            if (valueCompare != 0)
            {
                return valueCompare;
            }

            if (!(other is RASFarmSettings))
            {
                return -1;
            }

            RASFarmSettings casted = (RASFarmSettings)other;

            string nameStr = Name ?? string.Empty;
            string casted_nameStr = casted.Name ?? string.Empty;

            valueCompare = nameStr.CompareTo(casted_nameStr);
            if (valueCompare != 0)
            {
                return valueCompare;
            }

            string excludeDirectRDPStr = ExcludeDirectRDP ?? string.Empty;
            string casted_excludeDirectRDPStr = casted.ExcludeDirectRDP ?? string.Empty;

            valueCompare = excludeDirectRDPStr.CompareTo(casted_excludeDirectRDPStr);
            if (valueCompare != 0)
            {
                return valueCompare;
            }

            return valueCompare;
        }

        public override int GetHashCode()
        {
            string nameStr = Name ?? string.Empty;
            string excludeDirectRDPStr = ExcludeDirectRDP ?? string.Empty;
            // Null strings hash as empty to match CompareToValues, which treats null and "" as
            // equal.
            return base.GetHashCode() ^ nameStr.GetHashCode() ^ excludeDirectRDPStr.GetHashCode();
        }
        #endregion

    }
}
