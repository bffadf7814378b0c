/*
 * Wraps five native calls of RemoteSettings.dll: license information, admin sessions, an
 * admin-session command, an agent command and a farm call. They appear as CRemoteSettings methods
 * that share one pattern. Each method logs its name with LogCall and returns false at once when
 * m_handle is zero. Otherwise it calls the import with m_handle and zeroed IntPtr slots. On a
 * false native result, TakeError copies the error text into the caller's string and frees it. On
 * success, TakeXml parses any XML buffer into the caller's XmlDocument and frees it.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace PSAdmin
{
    public partial class CRemoteSettingsDLL
    {
        /// <summary>
        /// Every import here returns a bool for success and hands text back through ref IntPtr
        /// slots. The wrappers read those strings as UTF-16 with Marshal.PtrToStringUni and then
        /// release them with Sett_FreeMem.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetLicenseInfo")]
        public static extern bool Sett_GetLicenseInfo(ulong hRemConn,
                                                     ref IntPtr szXml,
                                                     ref IntPtr szError);

        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetAdminSessions")]
        public static extern bool Sett_GetAdminSessions(ulong hRemConn,
                                                       ref IntPtr szXml,
                                                       ref IntPtr szError);

        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_AdminSessionCmd")]
        public static extern bool Sett_AdminSessionCmd(ulong hRemConn,
                                                      uint dwSessionID,
                                                      uint dwCommand,
                                                      ref IntPtr szError);

        /// <summary>
        /// szServer crosses as a wide string. On success RASAgentCmd always parses szXml, so this
        /// command is expected to return an XML document as well as a status.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_RASAgentCmd")]
        public static extern bool Sett_RASAgentCmd(ulong hRemConn,
                                                  [MarshalAs(UnmanagedType.LPWStr)] string szServer,
                                                  uint dwSiteID,
                                                  uint dwServerType,
                                                  uint dwCommand,
                                                  uint dwValue,
                                                  ref IntPtr szXml,
                                                  ref IntPtr szError);

        /// <summary>
        /// bCreate has no MarshalAs attribute, so it crosses as the default 4-byte Win32 BOOL. The
        /// server, user name and password go as wide strings.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_RASFarm")]
        public static extern bool Sett_RASFarm(ulong hRemConn,
                                              [MarshalAs(UnmanagedType.LPWStr)] string szServer,
                                              [MarshalAs(UnmanagedType.LPWStr)] string szUsername,
                                              [MarshalAs(UnmanagedType.LPWStr)] string szPassword,
                                              bool bCreate,
                                              ref IntPtr szError);
    }

    public partial class CRemoteSettings
    {
        /// <summary>
        /// There are three outcomes. Success returns true with xmlDoc filled. A native failure
        /// returns false with error set. With no handle it returns false and leaves error
        /// untouched.
        /// </summary>
        public bool GetLicenseInfo(ref XmlDocument xmlDoc, ref string error)
        {
            LogCall("GetLicenseInfo");
            if (0 == m_handle)
                return false;

            // Both slots start as IntPtr.Zero and are written by the native call through ref. Only
            // the buffer matching the outcome is freed: pErr on failure, xml on success.
            IntPtr xml = new IntPtr();
            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetLicenseInfo(m_handle, ref(xml), ref(pErr))))
                return TakeError(pErr, ref error);

            return TakeXml(xml, xmlDoc);
        }

        public bool GetAdminSessions(ref XmlDocument xmlDoc, ref string error)
        {
            LogCall("GetAdminSessions");
            if (0 == m_handle)
                return false;

            IntPtr xml = new IntPtr();
            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetAdminSessions(m_handle, ref(xml), ref(pErr))))
                return TakeError(pErr, ref error);

            return TakeXml(xml, xmlDoc);
        }

        /// <summary>
        /// A command-only call: success carries no payload, so only the error slot is declared.
        /// </summary>
        public bool AdminSessionCmd(uint sessionID, uint command, ref string error)
        {
            LogCall("AdminSessionCmd");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_AdminSessionCmd(m_handle, sessionID, command, ref(pErr))))
                return TakeError(pErr, ref error);

            return true;
        }

        public bool RASAgentCmd(string server, uint siteID, uint serverType, uint command, uint value, ref XmlDocument xmlDoc, ref string error)
        {
            LogCall("RASAgentCmd");
            if (0 == m_handle)
                return false;

            IntPtr xml = new IntPtr();
            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_RASAgentCmd(m_handle, server, siteID, serverType, command, value, ref(xml), ref(pErr))))
                return TakeError(pErr, ref error);

            return TakeXml(xml, xmlDoc);
        }

        public bool RASFarm(string server, string username, string password, bool create, ref string error)
        {
            LogCall("RASFarm");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_RASFarm(m_handle, server, username, password, create, ref(pErr))))
                return TakeError(pErr, ref error);

            return true;
        }

        /// <summary>
        /// The text is copied out of native memory before Sett_FreeMem releases it, so error holds
        /// a managed copy. The method always returns false, which lets each wrapper end its failure
        /// branch with return TakeError(...).
        /// </summary>
        private static bool TakeError(IntPtr pErr, ref string error)
        {
            error = Marshal.PtrToStringUni(pErr);
            CRemoteSettingsDLL.Sett_FreeMem(pErr);
            return false;
        }

        /// <summary>
        /// LoadXml replaces whatever the caller's document held, and the string copy is made before
        /// the buffer is freed. Returning true lets success paths end with return TakeXml(...).
        /// </summary>
        private static bool TakeXml(IntPtr xml, XmlDocument xmlDoc)
        {
            xmlDoc.LoadXml(Marshal.PtrToStringUni(xml));
            CRemoteSettingsDLL.Sett_FreeMem(xml);
            return true;
        }
    }
}
