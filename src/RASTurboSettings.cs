/*
 * A single Turbo on/off setting held in the System table and stored under the tag Turbo. It is
 * compared and hashed by that flag after the base class's checks.
 */
using System;
using System.Xml;

namespace PSAdmin
{
    public class RASTurboSettings : RASBaseGenericObj
    {
        public bool Enabled
        {
            get;
            internal set;
        }

        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.System;
        }
        internal override string GetObjectTableDesc()
        {
            return "RAS Turbo Settings";
        }
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Enabled", "Turbo");
        }

        protected override int CompareToValues(RASBaseGenericObj other)
        {
            int ret;
            ret = base.CompareToValues(other);
            if (ret != 0)
                return ret;
            // When the base comparison ties against an object of another type, the result is -1.
            if (!(other is RASTurboSettings))
                return -1;
            RASTurboSettings o = (RASTurboSettings)other;

            // bool.CompareTo orders false before true.
            ret = Enabled.CompareTo(o.Enabled);
            return ret;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ Enabled.GetHashCode();
        }
    }
}
