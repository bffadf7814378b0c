/*
 * Holds an IPv4 address range as two address strings, From and To. The second constructor fills
 * them from IPAddress values, and Serialize reads or writes them. Equals and GetHashCode work on
 * those two strings. Both CompareTo overloads throw, so sorting these objects through IComparable
 * raises ArgumentException.
 */
using System;
using System.Net;
using System.Xml;

namespace PSAdmin
{
    public class IP4Range : IComparable<RASBaseGenericObj>, IComparable
    {
        /// <summary>
        /// The first IP address from the range 
        /// </summary>
        public string From { get; internal set; }
        /// <summary>
        /// The last IP address from the range 
        /// </summary>
        public string To { get; internal set; }

        public IP4Range()
        {
        }
        public IP4Range(IPAddress from, IPAddress to)
        {
            // IPAddress.ToString gives the standard dotted text, so two ranges built from the same
            // addresses produce identical strings for Equals below.
            From = from.ToString();
            To = to.ToString();
        }
        /// <summary>
        /// IP4Range  serialization
        /// </summary>
        /// <param name="bLoad"></param>
        /// <param name="parentNode"></param>
        public void Serialize(bool bLoad, XmlNode parentNode)
        {
            // Both ends go through Property_IP, whereas IP6Range passes its ends to the plain
            // Property call.
            RASSerialize.Property_IP(this, bLoad, ref parentNode, "From");
            RASSerialize.Property_IP(this, bLoad, ref parentNode, "To");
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
            // A type derived from this one orders first (-1) and a base type orders after (1).
            // Unrelated types fall back to a string comparison of their full names, and identical
            // types give 0.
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
            if (!(obj is IP4Range))
                return false;

            IP4Range o = (IP4Range)obj;
            return this.From.Equals(o.From) && this.To.Equals(o.To);
        }
        public override int GetHashCode()
        {
            // The hash is the XOR of the two string hashes, so a range whose From equals To hashes
            // to 0.
            return this.From.GetHashCode() ^ this.To.GetHashCode();
        }
    }
}
