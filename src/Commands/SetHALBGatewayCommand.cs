/*
 * Changes the HALB gateway part of a site's settings: whether it is enabled, its port and its list
 * of gateways. Under the HALB table lock it reads the settings XML, overwrites only the nodes
 * whose parameters were supplied, saves the document and unlocks. Any failure ends in one
 * terminating error.
 */
using System;

using System.Management.Automation;
using System.Xml;

namespace PSAdmin.Commands
{
    public class SetHALBGatewayCommand : PSCmdlet
    {
        #region Parameters

        /// <summary>
        /// Stays 0 when omitted and is passed to the settings calls unchanged.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt32.MaxValue)]
        public UInt32 SiteId { get; set; }

        [Parameter(Mandatory = false)]
        public bool? Enable { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt16.MaxValue)]
        public UInt16? Port { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string Gateways { get; set; }//comma separated

        #endregion

        protected override void ProcessRecord()
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.OpenError, null));
            }

            bool bRetStatus = true;
            string error = "";
            bRetStatus = RASSession.m_RemoteSettings.LockTable((UInt32)RASObjects.HALB, ref error);
            if (bRetStatus)
            {
                XmlDocument halbSettings = new XmlDocument();
                bRetStatus = RASSession.m_RemoteSettings.GetHALBSettings((UInt32)RASObjects.HALB, SiteId, ref halbSettings, ref error);
                if (bRetStatus)
                {
                    if (Enable != null)
                    {
                        // Writes "1" for true and "0" for false.
                        halbSettings.SelectSingleNode("/RootXML/EnableLBGW").InnerText = Convert.ToInt32(Enable).ToString();//HALB Gateway node
                    }
                    if (Port != null)
                    {
                        halbSettings.SelectSingleNode("/RootXML/GWConfig/GWPort").InnerText = Port.ToString();
                    }
                    if (Gateways != null)
                    {
                        // Example: "gw1,gw2" becomes "gw1:1;gw2:1;", with each name followed by
                        // ":1;", including the last one.
                        string gwList = "";
                        string[] parts = Gateways.Split(',');
                        foreach (string gw in parts)
                        {
                            gwList += (gw + ":1;");
                        }
                        halbSettings.SelectSingleNode("/RootXML/GWConfig/Gateways").InnerText = gwList;
                    }
                    // The document is saved even when no parameter was given, which writes back
                    // what was read.
                    bRetStatus = RASSession.m_RemoteSettings.SetHALBSettings((UInt32)RASObjects.HALB, SiteId, halbSettings, ref error);
                }
                // Runs once the lock was taken, whether the read or the save succeeded or not.
                RASSession.m_RemoteSettings.UnlockTable((UInt32)RASObjects.HALB, ref error);
            }

            if (bRetStatus)
            {
                WriteVerbose("HA-LB Gateway Settings set");
                return;
            }

            ThrowTerminatingError(new ErrorRecord(new Exception("Failed to set HA-LB Gateway Settings - " + error), "", ErrorCategory.InvalidOperation, null));
        }

    }
}
