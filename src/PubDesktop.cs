/*
 * Published desktop item that adds display sizing and multi-monitor fields to the connection item.
 * Its default-loading and serialization overrides only delegate to the base, so the four new
 * fields are not read or written there; they take part only in ordering and hashing.
 */
using System;
using System.Xml;

namespace PSAdmin
{
    public class PubDesktop : PubConnItem
    {
        public bool UseAvailableArea { get; internal set; }
        public uint Width { get; internal set; }
        public uint Height { get; internal set; }
        public AllowMultiMonitor AllowMultiMonitor { get; internal set; }

        public PubDesktop()
            : base()
        {
        }

        internal override string GetObjectTableDesc()
        {
            return "Published Desktop";
        }

        internal override void LoadDefaultSetings()
        {
            base.LoadDefaultSetings();
        }

        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            base.Serialize(bLoad, ref parentNode);
        }

        internal override void SerializePerSiteSett(bool bLoad, ref XmlNode zeroSiteNode, ref XmlNode currSiteNode)
        {
            base.SerializePerSiteSett(bLoad, ref zeroSiteNode, ref currSiteNode);

        }
        protected override int CompareToValues(RASBaseObj other)
        {
            int ret;
            ret = base.CompareToValues(other);
            if (ret != 0)
                return ret;
            // Reached only when the base comparison found the items equal; a non-desktop other
            // yields -1, placing this desktop first.
            if (!(other is PubDesktop))
                return -1;
            PubDesktop o = (PubDesktop)other;

            ret = UseAvailableArea.CompareTo(o.UseAvailableArea);
            if (ret != 0)
                return ret;

            // Width and Height are uint, so the comparison is unsigned; width 1024 against 1280
            // returns a negative value before Height is checked.
            ret = Width.CompareTo(o.Width);
            if (ret != 0)
                return ret;

            ret = Height.CompareTo(o.Height);
            if (ret != 0)
                return ret;

            ret = AllowMultiMonitor.CompareTo(o.AllowMultiMonitor);
            return ret;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ UseAvailableArea.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode() ^ AllowMultiMonitor.GetHashCode();
        }
    }

}
