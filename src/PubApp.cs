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
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            base.Serialize(bLoad, ref parentNode);
            RASSerialize.List(this, bLoad, ref parentNode, "FileExtensions", "FileExt/item_0000", 1);
        }

        internal override void SerializePerSiteSett(bool bLoad, ref XmlNode zeroSiteNode, ref XmlNode currSiteNode)
        {
            base.SerializePerSiteSett(bLoad, ref zeroSiteNode, ref currSiteNode);
        }

        protected override int CompareToValues(RASBaseObj other)
        {
            int diff = base.CompareToValues(other);
            if (diff != 0) return diff;
            if (!(other is PubApp)) return -1;
            PubApp other_obj = (PubApp)other;

            string perString = Parameters ?? string.Empty;
            string superper = other_obj.Parameters ?? string.Empty;
            if ((diff = perString.CompareTo(superper)) != 0) return diff;

            string perWDString = StartIn ?? string.Empty;
            string superperWDString = other_obj.StartIn ?? string.Empty;
            if ((diff = perWDString.CompareTo(superperWDString)) != 0) return diff;

            string perAPPString = Target ?? string.Empty;
            string superperAPPString = other_obj.Target ?? string.Empty;
            if ((diff = perAPPString.CompareTo(superperAPPString)) != 0) return diff;

            return WinType.CompareTo(other_obj.WinType);
        }

        public override int GetHashCode()
        {
            string perString = Parameters ?? string.Empty;
            string perWDString = StartIn ?? string.Empty;
            string perAPPString = Target ?? string.Empty;

            return base.GetHashCode() ^ perString.GetHashCode() ^ perWDString.GetHashCode() ^ perAPPString.GetHashCode()
                ^ WinType.GetHashCode();
        }
    }
}
