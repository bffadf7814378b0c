/*
 * Replaces the HALB device address list of a site and initializes every listed device with the
 * stored password. The steps run in a fixed order against the shared RASSession.m_RemoteSettings:
 * lock the HALB table, read its XML settings, decrypt the Password node, initialize each device,
 * write the new list back, then unlock. Any failure leaves bRetStatus false and ends the command
 * with a terminating error carrying errMsg.
 */
using System;
using System.Management.Automation;
using System.Xml;

namespace PSAdmin.Commands
{
    public class SetHALBDevicesCommand : PSCmdlet
    {
        #region Parameters

        /* Site Id */
        [Parameter(Mandatory = false)]
        [ValidateRange(1, uint.MaxValue)]
        public uint SiteId { get; set; }

        /* Device IP List */
        [Parameter(Mandatory = true)]
        [ValidateNotNullOrEmpty()]
        public string DeviceList { get; set; }

        #endregion

        #region Process Record
        protected override void ProcessRecord()
        {
            // All later calls go through this shared session object, so without a connection the
            // command stops here.
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), string.Empty, ErrorCategory.ConnectionError, null));
           
            bool bRetStatus = true;
            string errMsg = string.Empty;

            //lock table
            bRetStatus = RASSession.m_RemoteSettings.LockTable((uint)RASObjects.HALB, ref errMsg);

            if (bRetStatus)
            {
                XmlDocument halbSettings = new XmlDocument();
                // The settings are read only after the lock is held, so the whole
                // read-modify-write below happens inside the lock.
                bRetStatus = RASSession.m_RemoteSettings.GetHALBSettings((uint)RASObjects.HALB, SiteId, ref halbSettings, ref errMsg);
                if (bRetStatus)
                {
                    // DeCrypt the found password
                    string devicePwd = string.Empty;
                    XmlNode node = halbSettings.SelectSingleNode("/RootXML/Password");

                    // The default node is missing from XML
                    if (node == null)
                        bRetStatus = false;
                    else
                    {
                        RASSession.m_RemoteSettings.DecriptString(node.InnerText, ref devicePwd);

                        // reinit each device since a new ip address was presumably added or the password for all the devices changed on adding the device
                        string[] devices = DeviceList.Split(',');
                        // The list is split on commas exactly as given, so "a,b,c" initializes
                        // three devices in that order. The first device that fails stops the loop
                        // and is named in the error message.
                        foreach (string device in devices)
                        {
                            // now init the devices
                            if (!RASSession.m_RemoteSettings.Init_HALB(SiteId, device, devicePwd))
                            {
                                bRetStatus = false;
                                errMsg = "Failed to initialize device: " + device;
                                break;
                            }
                        }

                        if (bRetStatus)
                        {
                            // The stored list is replaced with the whole DeviceList string only
                            // after every device initialized.
                            node = halbSettings.SelectSingleNode("/RootXML/DevicesIP");
                            node.InnerText = DeviceList;

                            bRetStatus = RASSession.m_RemoteSettings.SetHALBSettings((uint)RASObjects.HALB, SiteId, halbSettings, ref errMsg);
                        }
                    }
                }

                //unlock table
                RASSession.m_RemoteSettings.UnlockTable((uint)RASObjects.HALB, ref errMsg);
            }

            // The table was unlocked above on every path where the lock was taken, so a failed
            // update does not leave it locked.
            if (bRetStatus)
                WriteVerbose("HA-LB Device Settings set");
            else
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to set HA-LB Device Settings - " + errMsg), string.Empty, ErrorCategory.InvalidResult, null));
        }
         #endregion
    }
}
