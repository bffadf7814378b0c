/*
 * One user filter entry made of an account name, a type string and a SID, read or written by
 * Serialize under the tags Name, TYPE and User. Equals and GetHashCode use all three strings. The
 * CompareTo methods throw ArgumentException for any argument.
 */
using System;
using System.Xml;

namespace PSAdmin
{
    public class UserFilter
    {
        public string Account { get; internal set; }
        public string Type { get; internal set; }
        public string Sid { get; internal set; }

        public UserFilter()
        {
        }
        public UserFilter(string account, string type, string sid)
        {
            this.Account = account;
            this.Type = type;
            this.Sid = sid;
        }

        public void Serialize(bool bLoad, XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Account", "Name");
            RASSerialize.Property(this, bLoad, ref parentNode, "Type", "TYPE");
            RASSerialize.Property(this, bLoad, ref parentNode, "Sid", "User");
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
        /// <summary>
        /// Orders by type relation: a subclass of this type gives -1 and a base type gives 1.
        /// Unrelated types compare by full name, and the same type gives 0.
        /// </summary>
        protected int CompareTypes(RASBaseGenericObj other)
        {
            int ret = 0;
            Type thisType = this.GetType();
            Type otherType = other.GetType();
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
            if (!(obj is UserFilter))
                return false;

            UserFilter o = (UserFilter)obj;
            // Static string.Equals treats two nulls as equal, so filters with unset fields can
            // still match.
            return (string.Equals(this.Account, o.Account) && string.Equals(this.Type, o.Type) && string.Equals(this.Sid, o.Sid));
        }
        public override int GetHashCode()
        {
            // Null fields hash as empty strings. A null field and an empty one differ under Equals
            // but share a hash, which hashing permits.
            return (this.Account ?? string.Empty).GetHashCode() ^ (this.Type ?? string.Empty).GetHashCode() ^ (this.Sid ?? string.Empty).GetHashCode();
        }
    }
}
