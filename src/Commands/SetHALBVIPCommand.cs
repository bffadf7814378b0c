/*
 * Sets a site's HALB virtual IPv4 and/or IPv6 address, each given as address/prefix text. It picks
 * the IP version from which of the two values was supplied and checks their format. Then, under
 * the HALB table lock, it writes the version, the addresses, an IPv4 subnet mask computed from the
 * prefix length and the IPv6 prefix into the settings XML, and saves it.
 */
using System;
using System.Text;

using System.Management.Automation;
using System.Xml;
using System.Net;

namespace PSAdmin.Commands
{
    public class SetHALBVIPCommand : PSCmdlet
    {
        #region Parameters

        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt32.MaxValue)]
        public UInt32 SiteId { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string VIP4 { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string VIP6 { get; set; }

        #endregion

        protected override void ProcessRecord()
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.OpenError, null));
            }
            bool bRetStatus = true;

            string error = "";
            IPVersion halbIPType = IPVersion.Version4;

            // Supplying both values selects BothVersions; supplying neither is invalid and skips
            // all remote calls.
            if (VIP4 != null && VIP6 != null)
                halbIPType = IPVersion.BothVersions;//both v4 and v6
            else if (VIP4 != null)
                halbIPType = IPVersion.Version4;//v4
            else if (VIP6 != null)
                halbIPType = IPVersion.Version6;//v6
            else
                bRetStatus = false;//invalid

            string[] addrParts = null;
            string[] addrPartsv6 = null;
            if (VIP4 != null)//we should have 255.255.0.0/16 format
            {
                addrParts = VIP4.Split('/');
                // Only the split and the integer prefix are checked here; the address part is
                // written as given.
                if (addrParts.Length != 2 || !int.TryParse(addrParts[1], out _))
                    bRetStatus = false;
            }

            if (VIP6 != null)//2001:DB8::8800:200C:417A/80
            {
                addrPartsv6 = VIP6.Split('/');
                // For IPv6 only the single '/' is checked, and the prefix is stored as text
                // without parsing.
                if (addrPartsv6.Length != 2)
                    bRetStatus = false;
            }

            if (!bRetStatus)
                error = "Invalid Parameters";
            else if (RASSession.m_RemoteSettings == null)
            {
                error = "Session not connected";
                bRetStatus = false;
            }

            if (bRetStatus)
            {
                bRetStatus = RASSession.m_RemoteSettings.LockTable((UInt32)RASObjects.HALB, ref error);
                if (bRetStatus)
                {
                    XmlDocument halbSettings = new XmlDocument();
                    bRetStatus = RASSession.m_RemoteSettings.GetHALBSettings((UInt32)RASObjects.HALB, SiteId, ref halbSettings, ref error);
                    if (bRetStatus)
                    {
                        // The enum's numeric value is written as text.
                        halbSettings.SelectSingleNode("/RootXML/IPVersion").InnerText = ((uint)halbIPType).ToString();
                        if (halbIPType == IPVersion.Version4 || halbIPType == IPVersion.BothVersions)//v4
                        {
                            halbSettings.SelectSingleNode("/RootXML/VirtualIP").InnerText = addrParts[0];//setting IP part only
                            // Builds the mask from the prefix length. For /24, uint.MaxValue >> 8
                            // is 0x00FFFFFF, whose bytes on a little-endian machine are FF FF FF
                            // 00, which gives 255.255.255.0.
                            halbSettings.SelectSingleNode("/RootXML/SubNetMask").InnerText = new System.Net.IPAddress(BitConverter.GetBytes(uint.MaxValue >> (32 - Convert.ToInt32(addrParts[1])))).ToString();

                        }
                        // Nodes for a version that was not supplied keep their stored values, so
                        // setting only VIP6 keeps the old IPv4 address while IPVersion becomes
                        // Version6.
                        if (halbIPType == IPVersion.Version6 || halbIPType == IPVersion.BothVersions)//6
                        {
                            halbSettings.SelectSingleNode("/RootXML/VirtualIPV6").InnerText = addrPartsv6[0];
                            halbSettings.SelectSingleNode("/RootXML/Prefix").InnerText = addrPartsv6[1];
                        }
                        bRetStatus = RASSession.m_RemoteSettings.SetHALBSettings((UInt32)RASObjects.HALB, SiteId, halbSettings, ref error);
                    }
                    // Runs once the lock was taken, whether the read or the save succeeded or not.
                    RASSession.m_RemoteSettings.UnlockTable((UInt32)RASObjects.HALB, ref error);
                }
            }

            if (bRetStatus)
            {
                WriteVerbose("HA-LB vIP Settings set");
                return;
            }

            ThrowTerminatingError(new ErrorRecord(new Exception("Failed to set HA-LB vIP Settings - " + error), "", ErrorCategory.InvalidOperation, null));
        }

    }
}
