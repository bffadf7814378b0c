/*
 * Holds one gateway server's settings as properties with internal setters and moves them to and
 * from XML in a single Serialize override. The bLoad flag picks the direction. SetCipherStr
 * resolves Cipher from CipherStrength: any strength below Custom takes a fixed string from
 * FixedCiphers, and Custom or above takes the caller's text. GetDBTableID and GetObjectTableDesc
 * report the RASObjects.GW table ID and the label for this object type.
 */
using System;
using System.Xml;

namespace PSAdmin
{
    // A RAS Secure Client Gateway (table 3): its addresses, ports, SSL and HTML5 settings.
    public class GW : GenericServer
    {
        /// <summary>
        /// Indexed by the numeric value of CipherStrength in SetCipherStr. Every enum member below
        /// Custom must therefore have a value from 0 to 2, in the same order as these entries.
        /// </summary>
        private static readonly string[] FixedCiphers = { "ALL:!aNULL:!eNULL", "HIGH:MEDIUM:!aNULL:!eNULL:!MD5:!RC4", "HIGH:!aNULL:!eNULL:!MD5:!RC4:!3DES" };

        /// <summary>
        /// Setters are internal, so code outside this assembly can read these values but not assign
        /// them.
        /// </summary>
        public IPVersion IPVersion { get; internal set; }
        public string IPs { get; internal set; }
        public string BindV4Addresses { get; internal set; }
        public string BindV6Addresses { get; internal set; }
        public bool Broadcast { get; internal set; }
        public bool EnableGWPort { get; internal set; }
        public uint GWPort { get; internal set; }
        public bool EnableClientManagerPort { get; internal set; }
        public bool DOSPro { get; internal set; }
        public bool EnableRDP { get; internal set; }
        public uint RDPPort { get; internal set; }
        public bool EnableRDPUDP { get; internal set; }
        public bool EnableSSL { get; internal set; }
        public uint SSLPort { get; internal set; }
        public AcceptedSSLVersions MinSSLVersion { get; internal set; }
        public CipherStrength CipherStrength { get; internal set; }
        public string Cipher { get; internal set; }
        public string PrivateKeyFile { get; internal set; }
        public string CertificateFile { get; internal set; }
        public bool EnableHTML5 { get; internal set; }
        public uint HTML5Port { get; internal set; }
        public bool AllowEmbed { get; internal set; }
        public bool AllowlaunchMethod { get; internal set; }
        public LaunchMethod LaunchMethod { get; internal set; }
        public bool EnableWyseSupport { get; internal set; }
        public string WebRequestsURL { get; internal set; }

        /// <summary>
        /// Returns whether Cipher ends up non-empty. If CipherStrength has value 1 and is below
        /// Custom, Cipher becomes the second fixed entry and cipher is ignored. With Custom and
        /// cipher "X", Cipher becomes "X". With Custom and a null or empty cipher, Cipher keeps its
        /// previous value and the result depends on it.
        /// </summary>
        internal bool SetCipherStr(string cipher)
        {
            if (CipherStrength < CipherStrength.Custom)
                Cipher = FixedCiphers[(int)CipherStrength];
            else if (!string.IsNullOrEmpty(cipher))
                Cipher = cipher;
            return !string.IsNullOrEmpty(Cipher);
        }
        /// <summary>
        /// Returns the RASObjects.GW member cast to uint.
        /// </summary>
        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.GW;
        }
        /// <summary>
        /// Empty, so a new GW keeps C# defaults for its properties: false, 0, null, and zero for
        /// enums.
        /// </summary>
        internal override void LoadDefaultSetings()
        {
        }
        internal override string GetObjectTableDesc()
        {
            return "Gateway";
        }
        /// <summary>
        /// The base fields are handled first, then each property listed below. The same list serves
        /// both loading and saving, so a property left out here is not handled by this override in
        /// either direction.
        /// </summary>
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            base.Serialize(bLoad, ref parentNode);
            // The only call here that passes two names, Server and Name; every other property
            // passes one.
            RASSerialize.Property(this, bLoad, ref parentNode, "Server", "Name");
            // Property names are passed as strings, so renaming a property without updating its
            // string here is not caught by the compiler.
            RASSerialize.Property(this, bLoad, ref parentNode, "IPVersion");
            RASSerialize.Property(this, bLoad, ref parentNode, "IPs");
            RASSerialize.Property(this, bLoad, ref parentNode, "BindV4Addresses");
            RASSerialize.Property(this, bLoad, ref parentNode, "BindV6Addresses");
            RASSerialize.Property(this, bLoad, ref parentNode, "Broadcast");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableGWPort");
            RASSerialize.Property(this, bLoad, ref parentNode, "GWPort");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableClientManagerPort");
            RASSerialize.Property(this, bLoad, ref parentNode, "DOSPro");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableRDP");
            RASSerialize.Property(this, bLoad, ref parentNode, "RDPPort");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableRDPUDP");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableSSL");
            RASSerialize.Property(this, bLoad, ref parentNode, "SSLPort");
            RASSerialize.Property(this, bLoad, ref parentNode, "MinSSLVersion");
            RASSerialize.Property(this, bLoad, ref parentNode, "CipherStrength");
            RASSerialize.Property(this, bLoad, ref parentNode, "Cipher");
            RASSerialize.Property(this, bLoad, ref parentNode, "PrivateKeyFile");
            RASSerialize.Property(this, bLoad, ref parentNode, "CertificateFile");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableHTML5");
            RASSerialize.Property(this, bLoad, ref parentNode, "HTML5Port");
            RASSerialize.Property(this, bLoad, ref parentNode, "AllowEmbed");
            RASSerialize.Property(this, bLoad, ref parentNode, "AllowlaunchMethod");
            RASSerialize.Property(this, bLoad, ref parentNode, "LaunchMethod");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableWyseSupport");
            RASSerialize.Property(this, bLoad, ref parentNode, "WebRequestsURL");
        }
    }
}
