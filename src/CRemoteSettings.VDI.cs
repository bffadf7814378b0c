/*
 * Wraps five native calls. They fetch host status as XML, send commands to a guest session, a
 * guest process and a template, and set a guest object with a user string. Each wrapper logs with
 * LogCall and fails with false on a zero m_handle. On a native failure it copies the error text
 * and frees it with Sett_FreeMem. GetVDIHostStatus and SetPersGuest replace a siteID of 0 with
 * m_CurrSiteId before the call. VDISessionCmd and VDIProcessCmd pass siteID through unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace PSAdmin
{
    public partial class CRemoteSettingsDLL
    {
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetVDIHostStatus")]
        public static extern bool Sett_GetVDIHostStatus(ulong hRemConn,
                                                        uint dwHostID,
                                                        uint dwSiteID,
                                                        ref IntPtr szData,
                                                        ref IntPtr szError);

        /// <summary>
        /// The guest is named by a wide string while host and site are numbers, in the order host,
        /// site, guest.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_VDISessionCmd")]
        public static extern bool Sett_VDISessionCmd(ulong hRemConn,
                                                     uint dwHostID,
                                                     uint dwSiteID,
                                                     [MarshalAs(UnmanagedType.LPWStr)] string szGuestID,
                                                     uint dwCommand,
                                                     ref IntPtr szError);

        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_VDIProcessCmd")]
        public static extern bool Sett_VDIProcessCmd(ulong hRemConn,
                                                     uint dwHostID,
                                                     uint dwSiteID,
                                                     [MarshalAs(UnmanagedType.LPWStr)] string szGuestID,
                                                     uint dwProcessID,
                                                     uint dwCommand,
                                                     ref IntPtr szError);

        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_VDITemplateCmd")]
        public static extern bool Sett_VDITemplateCmd(ulong hRemConn,
                                                      uint dwID,
                                                      uint dwCommand,
                                                      ref IntPtr szError);

        /// <summary>
        /// Unlike the session and process imports, this one takes the guest ID before the site ID.
        /// Arguments must follow this declaration, not theirs.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SetPersGuestObj")]
        public static extern bool Sett_SetPersGuestObj(ulong hRemConn,
                                                       uint dwHostID,
                                                       [MarshalAs(UnmanagedType.LPWStr)] string szGuestID,
                                                       uint dwSiteID,
                                                       [MarshalAs(UnmanagedType.LPWStr)] string szUser,
                                                       ref IntPtr szError);
    }

    public partial class CRemoteSettings
    {
        /// <summary>
        /// On success xmlDoc is loaded from the native XML; on failure only error changes.
        /// </summary>
        public bool GetVDIHostStatus(uint hostID, uint siteID, ref XmlDocument xmlDoc, ref string error)
        {
            LogCall("GetVDIHostStatus");
            if (0 == m_handle)
                return false;

            // A siteID of 0 falls back to the connection's current site. For example,
            // GetVDIHostStatus(5, 0, ...) sends m_CurrSiteId, while GetVDIHostStatus(5, 2, ...)
            // sends 2.
            if (siteID == 0)
            {
                siteID = m_CurrSiteId;
            }

            IntPtr pErr = new IntPtr();
            IntPtr xml = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetVDIHostStatus(m_handle, hostID, siteID, ref(xml), ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            xmlDoc.LoadXml(Marshal.PtrToStringUni(xml));
            CRemoteSettingsDLL.Sett_FreeMem(xml);

            return true;
        }

        /// <summary>
        /// siteID is forwarded exactly as given, including 0; this wrapper has no fallback to
        /// m_CurrSiteId.
        /// </summary>
        public bool VDISessionCmd(uint hostID, uint siteID, string guestID, uint command, ref string error)
        {
            LogCall("VDISessionCmd");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_VDISessionCmd(m_handle, hostID, siteID, guestID, command, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same as VDISessionCmd plus a process ID, placed after the guest ID to match
        /// Sett_VDIProcessCmd.
        /// </summary>
        public bool VDIProcessCmd(uint hostID, uint siteID, string guestID, uint processID, uint command, ref string error)
        {
            LogCall("VDIProcessCmd");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_VDIProcessCmd(m_handle, hostID, siteID, guestID, processID, command, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Takes no host or site: the target is addressed by its ID alone.
        /// </summary>
        public bool VDITemplateCmd(uint templateID, uint command, ref string error)
        {
            LogCall("VDITemplateCmd");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_VDITemplateCmd(m_handle, templateID, command, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The parameter order (host, guest, site, user) matches Sett_SetPersGuestObj, so the
        /// arguments pass straight through.
        /// </summary>
        public bool SetPersGuest(uint hostID, string guestID, uint siteID, string user, ref string error)
        {
            LogCall("SetPersGuest");
            if (0 == m_handle)
                return false;

            // Same fallback as GetVDIHostStatus: 0 becomes m_CurrSiteId before the native call.
            if (siteID == 0)
            {
                siteID = m_CurrSiteId;
            }

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_SetPersGuestObj(m_handle, hostID, guestID, siteID, user, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }
    }
}
