/*
 * Mail server settings kept in the System table: TLS mode, an authentication flag, the server, the
 * sender, credentials and a test address. Serialize works inside the MailSetup child of the given
 * node, and several values use tag names that differ from their property names. CompareToValues
 * and GetHashCode cover the TLS mode, the auth flag and the four connection strings, treating null
 * strings as empty. The test-mail fields play no part in either.
 */
using System;
using System.Xml;

namespace PSAdmin
{
    public class RASMailboxSettings : RASBaseGenericObj
    {
        public MailboxTLS UseTLS
        {
            get;
            internal set;
        }
        public bool RequireAuth
        {
            get;
            internal set;
        }
        public string SMTPServer
        {
            get;
            internal set;
        }
        public string SenderAddress
        {
            get;
            internal set;
        }
        public string Username
        {
            get;
            internal set;
        }
        internal string Password
        {
            get;
            set;
        }
        /// <summary>
        /// SendTestEmail is not passed to Serialize, so it is neither loaded nor stored with the
        /// other settings.
        /// </summary>
        internal bool SendTestEmail
        {
            get;
            set;
        }
        internal string TestEmailAddress
        {
            get;
            set;
        }

        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.System;
        }
        internal override string GetObjectTableDesc()
        {
            return "RAS Mailbox Settings";
        }
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            // Every field lives under MailSetup, so parentNode itself is used only to find that
            // child.
            XmlNode locNode = parentNode.SelectSingleNode("MailSetup");
            RASSerialize.Property(this, bLoad, ref locNode, "UseTLS", "UseTLS");
            RASSerialize.Property(this, bLoad, ref locNode, "RequireAuth", "UseAuth");
            RASSerialize.Property(this, bLoad, ref locNode, "SMTPServer");
            RASSerialize.Property(this, bLoad, ref locNode, "SenderAddress", "SenderAddr");
            RASSerialize.Property(this, bLoad, ref locNode, "Username", "UserName");
            RASSerialize.Property(this, bLoad, ref locNode, "Password");
            RASSerialize.Property(this, bLoad, ref locNode, "TestEmailAddress", "EmailAddress");
        }

        protected override int CompareToValues(RASBaseGenericObj other)
        {
            int ret;
            ret = base.CompareToValues(other);
            if (ret != 0)
                return ret;
            if (!(other is RASMailboxSettings))
                return -1;
            RASMailboxSettings o = (RASMailboxSettings)other;

            ret = UseTLS.CompareTo(o.UseTLS);
            if (ret != 0)
                return ret;

            ret = RequireAuth.CompareTo(o.RequireAuth);
            if (ret != 0)
                return ret;

            // Nulls become empty strings before comparing, so an unset server and an empty one
            // compare as 0. Calling CompareTo on a null string would throw instead.
            string str1 = this.SMTPServer == null ? string.Empty : this.SMTPServer;
            string str2 = o.SMTPServer == null ? string.Empty : o.SMTPServer;
            ret = str1.CompareTo(str2);
            if (ret != 0)
                return ret;

            str1 = this.SenderAddress == null ? string.Empty : this.SenderAddress;
            str2 = o.SenderAddress == null ? string.Empty : o.SenderAddress;
            ret = str1.CompareTo(str2);
            if (ret != 0)
                return ret;

            str1 = this.Username == null ? string.Empty : this.Username;
            str2 = o.Username == null ? string.Empty : o.Username;
            ret = str1.CompareTo(str2);
            if (ret != 0)
                return ret;

            // Password is the last key, and its comparison result is returned as is.
            str1 = this.Password == null ? string.Empty : this.Password;
            str2 = o.Password == null ? string.Empty : o.Password;
            ret = str1.CompareTo(str2);
            return ret;
        }
        public override int GetHashCode()
        {
            string str1 = this.SMTPServer == null ? string.Empty : this.SMTPServer;
            string str2 = this.Username == null ? string.Empty : this.Username;
            string str3 = this.SenderAddress == null ? string.Empty : this.SenderAddress;
            string str4 = this.Password == null ? string.Empty : this.Password;
            // The hash uses the same null-to-empty mapping as CompareToValues, so settings that
            // compare equal also hash alike.
            return base.GetHashCode() ^ this.UseTLS.GetHashCode() ^ str1.GetHashCode() ^ str2.GetHashCode() ^ str4.GetHashCode() ^ str3.GetHashCode() ^ this.RequireAuth.GetHashCode();
        }
    }
}
