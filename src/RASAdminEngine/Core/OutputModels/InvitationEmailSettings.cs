/*
 * Holds the invitation e-mail subject and body as one generic settings object, read and written
 * through RASSerialize under elements named like the properties.
 */
using System.Xml;
using PSAdmin;

namespace RASAdminEngine.Core.OutputModels
{
    /// <summary>
    /// The subject and text of the invitation e-mail sent to users (generic table 173).
    /// </summary>
    public class InvitationEmailSettings : RASBaseGenericObj
    {
        public string Subject { get; internal set; }
        public string Body { get; internal set; }

        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.InvitationEmail;
        }
        internal override string GetObjectTableDesc()
        {
            return "Invitation e-mail settings";
        }
        /// <summary>
        /// The same method loads when bLoad is true and saves otherwise, so these two calls define
        /// the whole stored shape.
        /// </summary>
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Subject");
            RASSerialize.Property(this, bLoad, ref parentNode, "Body");
        }
    }
}
