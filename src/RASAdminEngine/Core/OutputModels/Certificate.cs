/*
 * Holds one certificate record with its PEM certificate and private key, loaded and saved as XML
 * through RASSerialize. The PEM strings stay internal; CommonName and ExpirationDate are not
 * stored but are parsed from CertificatePem each time they are read.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using PSAdmin;

namespace RASAdminEngine.Core.OutputModels
{
    /// <summary>
    /// A certificate with its private key, both in PEM (table 172). Its common name and expiry are read from the certificate.
    /// </summary>
    public class Certificate : RASBaseObj
    {
        public string Name { get { return m_Name; } internal set { m_Name = value; } }
        public string Description { get; internal set; }
        public bool Enabled { get; internal set; }
        /// <summary>
        /// The PEM is parsed on each read, so a null or malformed CertificatePem makes this getter
        /// throw; the false argument asks for the subject's name, not the issuer's.
        /// </summary>
        public string CommonName { get { return X509Certificate2.CreateFromPem(CertificatePem).GetNameInfo(X509NameType.SimpleName, false); } }
        public DateTime ExpirationDate { get { return X509Certificate2.CreateFromPem(CertificatePem).NotAfter; } }
        internal string CertificatePem { get; set; }
        internal string PrivateKeyPem { get; set; }

        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.Certificate;
        }
        internal override string GetObjectTableDesc()
        {
            return "Certificate";
        }
        internal override void LoadDefaultSetings()
        {
        }
        /// <summary>
        /// One method serves both directions: with bLoad true it reads these elements into the
        /// properties, and with false it writes them out.
        /// </summary>
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Name");
            RASSerialize.Property(this, bLoad, ref parentNode, "Description", "Desc");
            RASSerialize.Property(this, bLoad, ref parentNode, "Enabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "CertificatePem", "Cert");
            RASSerialize.Property(this, bLoad, ref parentNode, "PrivateKeyPem", "PrivateKey");
        }
    }
}
