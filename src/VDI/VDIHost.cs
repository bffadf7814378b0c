/*
 * Models a VDI host server: its connection details, agent and printing options, hypervisor
 * credentials and the per-guest settings it holds. Serialize lets the base server class handle the
 * shared fields first, then maps each property to its XML name, followed by the guest list, the
 * agent address and port, and finally the encrypted password. A password is only saved if
 * SetPassword was called first, because saving skips an empty VDIPassword. CompareToValues orders
 * hosts by base fields, address, guest list and then each setting in turn, while GetHashCode folds
 * the settings together with XOR.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using PSAdmin;
using System.Security;
using System.Security.Cryptography;
using System.Runtime.Serialization;

namespace PSAdmin
{

    /// <summary>
    /// Class encapsulating the Virtual Machine host server data
    /// </summary>
    public class VDIHost : GenericServer
    {
        //VDI host
        public string DirectAddress				    { get; internal set; }
        public bool InheritDefaultAgentSettings	{ get; internal set; }
        public uint Port							    { get; internal set; }
        public uint MaxGuests						    { get; internal set; }
        public uint SessionTimeout					{ get; internal set; }
        public uint SessionLogoffTimeout			{ get; internal set; }
        public HypervisorType VDIType						{ get; internal set; }
        public AllowURLAndMailRedirection AllowURLAndMailRedirection { get; internal set; }
        public bool AllowRemoteExec					{ get; internal set; }
        public bool EnableAppMonitoring				{ get; internal set; }
        public bool UseRemoteApps					{ get; internal set; }
        public bool EnablePrinting					{ get; internal set; }
        public bool EnableTWAIN						{ get; internal set; }
        public bool EnableWIA						{ get; internal set; }
        /// <summary>
        /// Holds the UTF-8 bytes of the encrypted text made by SetPassword. An empty array means no
        /// password and keeps it out of the saved XML.
        /// </summary>
        internal byte[] VDIPassword					{ get; set; }
        public string VDIUsername					{ get; internal set; }
        /// <summary>
        /// The buffer size that EncryptString reports back. It is saved and loaded together with
        /// VDIPassword and reset to 0 with it.
        /// </summary>
        internal uint VDIPWBuffSize					{ get; set; }
        public string VDIAgent						{ get; internal set; }
        public uint VDIPort							{ get; internal set; }
        public bool UseDefaultPrinterSettings		{ get; internal set; }
        public bool RemoveClientNameFromPrinterName	{ get; internal set; }
        public bool RemoveSessionNumberFromPrinterName { get; internal set; }
        public PrnNameFormat PrinterNameFormat		{ get; internal set; }
        /// <summary>
        /// The per-guest settings for this host, serialized under GuestSettings/Guest0000.
        /// </summary>
        internal List<VDIGuest> VDIGuests            { get; set; }
            
        public VDIHost()
        {
            // Both are set here so Serialize can read VDIPassword.Length and callers can add
            // guests without null checks.
            VDIGuests = new List<VDIGuest>();
            VDIPassword = new byte[0];
        }
 
        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.VDIHost;
        }

        /// <summary>
        /// A host has no default settings to load.
        /// </summary>
        internal override void LoadDefaultSetings()
        {
        }

        internal override string GetObjectTableDesc()
        {
            return "VDIHost";
        }

        protected override void Serialize(
            bool bLoad,
            ref XmlNode parentNode
            )
        {
            // The base class runs first so its fields are in place before the host-specific ones.
            base.Serialize(bLoad, ref parentNode);
            //VDI HOST
            RASSerialize.Property(this, bLoad, ref parentNode, "Server", "ProxiedHost");
            RASSerialize.Property(this, bLoad, ref parentNode, "DirectAddress", "Direct");
            RASSerialize.Property(this, bLoad, ref parentNode, "InheritDefaultAgentSettings", "UseDefAgentSett");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnablePrinting", "PrintingEnabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableTWAIN", "ScanningEnabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableWIA", "WiaEnabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "Port", "HostPort");
            RASSerialize.Property(this, bLoad, ref parentNode, "MaxGuests", "MaxRunningGuests");
            RASSerialize.Property(this, bLoad, ref parentNode, "SessionTimeout");
            RASSerialize.Property(this, bLoad, ref parentNode, "SessionLogoffTimeout");
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIType", "Type");
            RASSerialize.Property(this, bLoad, ref parentNode, "AllowURLAndMailRedirection", "URLREdirEnabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "AllowRemoteExec", "AllowClientCmd");
            RASSerialize.Property(this, bLoad, ref parentNode, "EnableAppMonitoring", "AppMonitor");
            RASSerialize.Property(this, bLoad, ref parentNode, "UseRemoteApps");
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIUsername", "VDIUserName");
            RASSerialize.Property(this, bLoad, ref parentNode, "RemoveClientNameFromPrinterName", "RemClientName");
            RASSerialize.Property(this, bLoad, ref parentNode, "RemoveSessionNumberFromPrinterName", "RemSessionNumber");
            RASSerialize.Property(this, bLoad, ref parentNode, "UseDefaultPrinterSettings", "UseDefPrintSett");
            RASSerialize.Property(this, bLoad, ref parentNode, "PrinterNameFormat", "PrnNameFma");

            // Guests are serialized before the agent fields, so on save the guest list is written
            // ahead of the normalized HostName and port.
            RASSerialize.List(this, bLoad, ref parentNode, "VDIGuests", "GuestSettings/Guest0000", 1);

            //normalize VDIAgent and VDIPort if the feild was not specified and we are using AppHostAgent
            if (!bLoad)
            {
                // Only the empty string triggers the fallback to Server; a null VDIAgent does not
                // match and keeps its value.
                if (VDIAgent == "")
                {
                   VDIAgent = Server;
                }

                    //normalize the port number -  if its an AppHostAgent, we need
                    //to deduce the port number from VDIType
                    string strTypeName = Enum.GetName(typeof(HypervisorType), VDIType);
                    //if it is not hypervisor type, this must be hyperv
                    if (strTypeName != null && !strTypeName.Contains("HyperV"))
                    {
                        // Enum.GetName returns null for a value with no name, which skips this
                        // branch. Any named type whose name lacks HyperV gets port 443, replacing
                        // the old VDIPort, while HyperV types keep their own port.
                        VDIPort = 443;
                    }
            }

            //VDI Agent Settings

            RASSerialize.Property(this, bLoad, ref parentNode, "VDIAgent" , "HostName");
            // On save these two are written after the normalization above, so the stored HostName
            // and ProxiedHostPort reflect it.
            RASSerialize.Property(this, bLoad, ref parentNode, "VDIPort" , "ProxiedHostPort");
            if (bLoad)
            {
                try
                {
                    // If either password field throws SerializationException, both are reset,
                    // leaving the host with no password and a size of 0 rather than partial
                    // values.
                    RASSerialize.Property(this, bLoad, ref parentNode, "VDIPassword" );
                    RASSerialize.Property(this, bLoad, ref parentNode, "VDIPWBuffSize" );
                }
                catch (SerializationException)
                {//Don't save the password - this will only be the case when dealing with AppHostAgents - the serialization exception 
                    //will occur.
                    VDIPassword = new byte[0];
                    // The buffer size is cleared together with the password so the two stay
                    // consistent.
                    VDIPWBuffSize=0;
                }

            }
            else
            {
                //dont serialize pw fields unless they have been set

                //VDIPassword will have been encrypted by SetPassword(), do not encrypt before serialization
                //the unencrypted password is meaningless
                if (VDIPassword.Length != 0)
                {
                    // The stored bytes are written as they are, with no further encryption.
                    RASSerialize.Property(this, bLoad, ref parentNode, "VDIPassword");
                    RASSerialize.Property(this, bLoad, ref parentNode, "VDIPWBuffSize");
                }
            }
        }

        internal bool SetPassword(System.Security.SecureString NewPassword)
        {
            // The plain text is converted to a managed string, and its length seeds the buffer
            // size. For example, an 8-character password starts incomingBuffSize at 8 before
            // EncryptString updates it by ref.
            string str = RASSession.SecureStringToString(NewPassword);
            string encrypted = "";
            uint incomingBuffSize = (uint) str.Length;

            // EncryptString fills encrypted and may change the size. Both results are kept: the
            // size as-is and the text as UTF-8 bytes.
            RASSession.m_RemoteSettings.EncryptString(str, ref encrypted, ref incomingBuffSize);
            VDIPWBuffSize = incomingBuffSize;

            VDIPassword = System.Text.Encoding.UTF8.GetBytes(encrypted);
            // Every path that completes returns true; an exception from the conversion or
            // encryption propagates instead.
            return true;
        }

        protected override int CompareToValues(RASBaseObj other)
        {
            int r;
            r = base.CompareToValues(other);
            if (r != 0)
            {
                return r;
            }

            if (!(other is VDIHost))
            {
                return -1;
            }
            VDIHost obj = (VDIHost)other;

            string strDirectAddress = this.DirectAddress ?? String.Empty;
            r = strDirectAddress.CompareTo(obj.DirectAddress ?? String.Empty);
            if (r != 0)
            {
                return r;
            }
            //compare the lists of guests
            IEnumerable<VDIGuest> objDifferences = this.VDIGuests.Except(obj.VDIGuests).Concat(obj.VDIGuests.Except(this.VDIGuests));
            if (objDifferences != null && objDifferences.Count()>0)
            {
                return -1;
            }
            // From here each setting is compared in turn and the first non-zero result is
            // returned.
            r = InheritDefaultAgentSettings.CompareTo(obj.InheritDefaultAgentSettings);
            if (r != 0)
            {
                return r;
            }
            r = Port.CompareTo(obj.Port);
            if (r != 0)
            {
                return r;
            }
            r = MaxGuests.CompareTo(obj.MaxGuests);
            if (r != 0)
            {
                return r;
            }
            r =  SessionTimeout.CompareTo(obj.SessionTimeout);
            if (r != 0)
            {
                return r;
            }
            r = SessionLogoffTimeout.CompareTo(obj.SessionLogoffTimeout);
            if (r != 0)
            {
                return r;
            }

            r = VDIType.CompareTo(obj.VDIType);
            if (r != 0)
            {
                return r;
            }

            r = AllowURLAndMailRedirection.CompareTo(obj.AllowURLAndMailRedirection);
            if (r != 0)
            {
                return r;
            }

            r = AllowRemoteExec.CompareTo(obj.AllowRemoteExec);
            if (r != 0)
            {
                return r;
            }

            r = EnableAppMonitoring.CompareTo(obj.EnableAppMonitoring);
            if (r != 0)
            {
                return r;
            }

            r = UseRemoteApps.CompareTo(obj.UseRemoteApps);
            if (r != 0)
            {
                return r;
            }

            r = EnablePrinting.CompareTo(obj.EnablePrinting);
            if (r != 0)
            {
                return r;
            }

            r = EnableTWAIN.CompareTo(obj.EnableTWAIN);
            if (r != 0)
            {
                return r;
            }

            r = EnableWIA.CompareTo(obj.EnableWIA);
            if (r != 0)
            {
                return r;
            }

          
            // The password bytes themselves are not compared; only the buffer size takes part.
            r = VDIPWBuffSize.CompareTo(obj.VDIPWBuffSize);
            if (r != 0)
            {
                return r;
            }

            r = VDIPort.CompareTo(obj.VDIPort);
            if (r != 0)
            {
                return r;
            }

            r = UseDefaultPrinterSettings.CompareTo(obj.UseDefaultPrinterSettings);
            if (r != 0)
            {
                return r;
            }

            r = RemoveClientNameFromPrinterName.CompareTo(obj.RemoveClientNameFromPrinterName);
            if (r != 0)
            {
                return r;
            }

            r = RemoveSessionNumberFromPrinterName.CompareTo(obj.RemoveSessionNumberFromPrinterName);
            if (r != 0)
            {
                return r;
            }

            r = PrinterNameFormat.CompareTo(obj.PrinterNameFormat);
            if (r != 0)
            {
                return r;
            }

            // Null and empty user names and agents compare as equal through the String.Empty
            // fallback.
            string strVDIUsername = this.VDIUsername ?? String.Empty;
            r = strVDIUsername.CompareTo(obj.VDIUsername ?? String.Empty);
            if (r != 0)
            {
                return r;
            }

            string strVDIAgent = this.VDIAgent ?? String.Empty;
            r = strVDIAgent.CompareTo(obj.VDIAgent ?? String.Empty);
            if (r != 0)
            {
                return r;
            }

            r = EnableWIA.CompareTo(obj.EnableWIA);
            
            return r;
        }

        public override int GetHashCode()
        {
            string strDirectAddress = this.DirectAddress ?? String.Empty;
            
            // Uses the password length and the count of distinct guests rather than their
            // contents, in line with the guest comparison ignoring order and duplicates.
            return  base.GetHashCode() ^
                strDirectAddress.GetHashCode() ^
                InheritDefaultAgentSettings.GetHashCode() ^
                EnablePrinting.GetHashCode() ^
                EnableTWAIN.GetHashCode() ^
                EnableWIA.GetHashCode() ^
                VDIType.GetHashCode() ^
                Port.GetHashCode() ^
                MaxGuests.GetHashCode() ^
                SessionLogoffTimeout.GetHashCode() ^
                SessionTimeout.GetHashCode() ^
                AllowURLAndMailRedirection.GetHashCode() ^
                AllowRemoteExec.GetHashCode() ^
                EnableAppMonitoring.GetHashCode() ^
                UseRemoteApps.GetHashCode() ^
                VDIPassword.Length.GetHashCode() ^
                VDIPWBuffSize.GetHashCode() ^
                (VDIUsername ?? String.Empty).GetHashCode() ^
                (VDIAgent ?? String.Empty).GetHashCode() ^
                VDIPort.GetHashCode() ^
                UseDefaultPrinterSettings.GetHashCode() ^
                RemoveClientNameFromPrinterName.GetHashCode() ^
                RemoveSessionNumberFromPrinterName.GetHashCode() ^
                PrinterNameFormat.GetHashCode() ^
                VDIGuests.Distinct().Count().GetHashCode();
        }
   }

}
