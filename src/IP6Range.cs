/*
 * Holds an IPv6 address range as From and To strings, set from IPAddress values or through
 * Serialize, which handles both under their own property names. Equals and GetHashCode use those
 * two strings. The CompareTo methods throw ArgumentException for any argument, and the class
 * declares no comparison interface.
 */
using System;
using System.Net;
using System.Xml;

namespace PSAdmin
{
    public class IP6Range
    {
        /// <summary>
        /// The first IP address from the range 
        /// </summary>
        public string From { get; internal set; }
        /// <summary>
        /// The last IP address from the range 
        /// </summary>
        public string To { get; internal set; }

        public IP6Range()
        {
        }
        public IP6Range(IPAddress from, IPAddress to)
        {
            // Equals compares this text exactly, so both ends must come from the same formatting
            // to match another range.
            From = from.ToString();
            To = to.ToString();
        }
        /// <summary>
        /// IP6Range  serialization
        /// </summary>
        /// <param name="bLoad"></param>
        /// <param name="parentNode"></param>
        public void Serialize(bool bLoad, XmlNode parentNode)
        {
            // Both ends use the plain Property call, where IP4Range uses Property_IP.
            RASSerialize.Property(this, bLoad, ref parentNode, "From");
            RASSerialize.Property(this, bLoad, ref parentNode, "To");
        }

        public int CompareTo(object obj)
        {
            throw new ArgumentException("Object cannot be compared.");
        }
        public int CompareTo(RASBaseGenericObj other)
        {
            throw new ArgumentException("Object cannot be compared.");
        }

        protected virtual int CompareToValues(RASBaseGenericObj other)
        {
            throw new ArgumentException("Object cannot be compared.");
        }
        protected int CompareTypes(RASBaseGenericObj other)
        {
            int ret = 0;
            Type thisType = this.GetType();
            Type otherType = other.GetType();
            // A subclass of this type gives -1 and a base type gives 1. Unrelated types compare by
            // full type name, and the same type gives 0.
            if (otherType.IsSubclassOf(thisType))
                ret = -1;
            else if (thisType.IsSubclassOf(otherType))
                ret = 1;
            else if (thisType != otherType)
                ret = thisType.FullName.CompareTo(otherType.FullName);
            return ret;
        }

        public override bool Equals(object obj)
        {
            // Check for null values and compare run-time types.
            if (!(obj is IP6Range))
                return false;

            IP6Range o = (IP6Range)obj;
            return this.From.Equals(o.From) && this.To.Equals(o.To);
        }
        public override int GetHashCode()
        {
            // XOR of both string hashes: equal From and To cancel out to 0.
            return this.From.GetHashCode() ^ this.To.GetHashCode();
        }
    }
}
