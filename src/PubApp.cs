/*
 * Describes a published application with its launch settings and file extension list, and adds
 * them to the inherited XML serialization, ordering and hashing. The serialization, comparison and
 * hashing overrides start from the base result, so this class's state is handled after whatever
 * the base covers.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace PSAdmin
{
    public class PubApp : PubConnItem
    {
        public WindowType WinType { get; internal set; }
        public string Parameters { get; internal set; }
        public string StartIn { get; internal set; }
        public string Target { get; internal set; }
        public List<RASAdminEngine.Core.OutputModels.PubAppFileExt> FileExtensions { get; internal set; }

        public PubApp() { FileExtensions = new List<RASAdminEngine.Core.OutputModels.PubAppFileExt>(); }

        internal override string GetObjectTableDesc() { return "Published App"; }
        internal override void LoadDefaultSetings() { base.LoadDefaultSetings(); }
        /// <summary>
        /// Extension entries are written as FileExt/item_0001, item_0002 and so on, because the
        /// counter starts at 1. Loading reads the same names back until the first missing index.
        /// </summary>
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            base.Serialize(bLoad, ref parentNode);
            RASSerialize.List(this, bLoad, ref parentNode, "FileExtensions", "FileExt/item_0000", 1);
        }

        internal override void SerializePerSiteSett(bool bLoad, ref XmlNode zeroSiteNode, ref XmlNode currSiteNode)
        {
            base.SerializePerSiteSett(bLoad, ref zeroSiteNode, ref currSiteNode);
        }

        /// <summary>
        /// Orders by the base values first, then by Parameters, StartIn, Target and WinType,
        /// stopping at the first difference. An other that is not a PubApp returns -1, so this
        /// object sorts before it.
        /// </summary>
        protected override int CompareToValues(RASBaseObj other)
        {
            int diff = base.CompareToValues(other);
            if (diff != 0) return diff;
            if (!(other is PubApp)) return -1;
            PubApp other_obj = (PubApp)other;

            // Null is read as empty text, so null and an empty string compare equal. GetHashCode
            // applies the same rule, so objects that compare equal also hash alike.
            string parameters = Parameters ?? string.Empty;
            string otherParameters = other_obj.Parameters ?? string.Empty;
            if ((diff = parameters.CompareTo(otherParameters)) != 0) return diff;

            string startIn = StartIn ?? string.Empty;
            string otherStartIn = other_obj.StartIn ?? string.Empty;
            if ((diff = startIn.CompareTo(otherStartIn)) != 0) return diff;

            string target = Target ?? string.Empty;
            string otherTarget = other_obj.Target ?? string.Empty;
            if ((diff = target.CompareTo(otherTarget)) != 0) return diff;

            return WinType.CompareTo(other_obj.WinType);
        }

        public override int GetHashCode()
        {
            string parameters = Parameters ?? string.Empty;
            string startIn = StartIn ?? string.Empty;
            string target = Target ?? string.Empty;

            return base.GetHashCode() ^ parameters.GetHashCode() ^ startIn.GetHashCode() ^ target.GetHashCode()
                ^ WinType.GetHashCode();
        }
    }
}
