/*
 * Turns high-availability load balancing on or off for a site by editing the HALB settings XML
 * held by the remote settings object. It locks the HALB table and reads the site's settings
 * document. When enabling, it checks that the virtual IPs, the gateway configuration and the
 * devices are filled in, then writes the EnableHALB flag and saves. The table is unlocked whenever
 * the lock was taken, and any failure ends in one terminating error carrying the collected
 * message.
 */
using System;

using System.Management.Automation;
using System.Xml;

namespace PSAdmin.Commands
{
    public class SetHALBCommand : PSCmdlet
    {
        #region Parameters

        /// <summary>
        /// When omitted, the site id stays 0 and is passed to the settings calls as it is.
        /// </summary>
        [Parameter(Mandatory = false, Position=1)]
        [ValidateRange(1, UInt32.MaxValue)]
        public UInt32 SiteId { get; set; }

        [Parameter(Mandatory = true, Position = 0)]
        public bool? Enable { get; set; }

        #endregion

        protected override void ProcessRecord()
        {
            // Without a connected session none of the remote calls can be made, so the command
            // stops at once.
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.OpenError, null));
            }
            bool bRetStatus = true;

            string error = "";
            // The HALB table stays locked from here until UnlockTable below, which covers the
            // whole read, modify and write of the settings document.
            bRetStatus = RASSession.m_RemoteSettings.LockTable((UInt32)RASObjects.HALB, ref error);
            if (bRetStatus)
            {
                XmlDocument halbSettings = new XmlDocument();
                bRetStatus = RASSession.m_RemoteSettings.GetHALBSettings((UInt32)RASObjects.HALB, SiteId, ref halbSettings, ref error);
                if (bRetStatus)
                {
                    // Disabling skips all checks; only enabling requires a complete configuration.
                    if (Enable != null && (bool)Enable == true)
                    { //on Enable HAL-B we need to validate all settings are organized to form a consistent enable operation
                        string vIPVersion = halbSettings.SelectSingleNode("/RootXML/IPVersion").InnerText; //IN (0, 1, 2) where: 0:IPv4, 1:IPv6, 2:Both
                        string vIPs = halbSettings.SelectSingleNode("/RootXML/VirtualIP").InnerText;
                        string vIPv6s = halbSettings.SelectSingleNode("/RootXML/VirtualIPV6").InnerText;
                        string enableGW = halbSettings.SelectSingleNode("/RootXML/EnableLBGW").InnerText;
                        string enableSSL = halbSettings.SelectSingleNode("/RootXML/EnableLBSSL").InnerText;
                        string gwPort = halbSettings.SelectSingleNode("/RootXML/GWConfig/GWPort").InnerText;
                        string gwList = halbSettings.SelectSingleNode("/RootXML/GWConfig/Gateways").InnerText;
                        string deviceIPs = halbSettings.SelectSingleNode("/RootXML/DevicesIP").InnerText;
                        string devicePassword = halbSettings.SelectSingleNode("/RootXML/Password").InnerText;
                        // Each IP version needs its matching virtual address, and version "2"
                        // needs both, so a site that has only an IPv4 address fails here under
                        // "2".
                        if (vIPVersion == "0" && vIPs.Length == 0)
                            bRetStatus = false; //v4 enabled need v4 vIP
                        if (vIPVersion == "1" && vIPv6s.Length == 0)
                            bRetStatus = false;//v6 enabled need v6 vIP
                        if (vIPVersion == "2" && (vIPs.Length == 0 || vIPv6s.Length == 0))
                            bRetStatus = false;//for both v4 and v6 need to have vIP v4 and vIP v6

                        if(bRetStatus == false)
                            error = "HALB vIP not set, use SET-HALBvIP to configure it";

                        // When the gateway part is enabled, both its port and its gateway list
                        // must be non-empty.
                        if (bRetStatus && enableGW == "1")//GW Enabled
                        {
                            if (string.IsNullOrEmpty(gwPort) || string.IsNullOrEmpty(gwList))
                            { 
                                bRetStatus = false;
                                error = "HALB Gateway is mis-configured, use SET-HALBGateway to configure it";
                            }
                        }

                        // Example: EnableLBGW "0" and EnableLBSSL "0" leave nothing to balance, so
                        // enabling is refused.
                        if (bRetStatus && enableGW == "0" && enableSSL == "0")//both are disabled
                        {
                            bRetStatus = false;
                            error = "HALB Gateway or HALB SSL Gateway should be configured. Use SET-HALBGateway to configure it";
                        }

                        // The checks run in order and each is skipped once an earlier one has
                        // failed, so error holds the first problem found.
                        if (bRetStatus)
                        {
                            if (string.IsNullOrEmpty(deviceIPs) || string.IsNullOrEmpty(devicePassword))
                            {
                                bRetStatus = false;
                                error = "HALB devices are not set. Use SET-HALBDevices to configure them";
                            }
                        }
                    }
                    // true is written as "1" and false as "0".
                    if (bRetStatus && Enable != null)
                        halbSettings.SelectSingleNode("/RootXML/EnableHALB").InnerText = Convert.ToInt32(Enable).ToString();
                    if (bRetStatus)
                        bRetStatus = RASSession.m_RemoteSettings.SetHALBSettings((UInt32)RASObjects.HALB, SiteId, halbSettings, ref error);
                }
                // Also called after a failed read or save, so a failure does not leave the table
                // locked.
                RASSession.m_RemoteSettings.UnlockTable((UInt32)RASObjects.HALB, ref error);
            }

            if (bRetStatus)
            {
                WriteVerbose("HALB Settings set");
                return;
            }

            ThrowTerminatingError(new ErrorRecord(new Exception("Failed to set HALB settings - " + error), "", ErrorCategory.InvalidOperation, null));
        }

    }
}
