/*
 * Sends numbered commands to a session or a process through two native calls, targeting the object
 * given by an rdsID. Both wrappers log, fail with false on a zero m_handle, and call the import.
 * On a false result they copy the native error text into error and free it with Sett_FreeMem.
 * Command codes pass through unchecked, so their meaning lies entirely with the native library.
 */
using System;
using System.Runtime.InteropServices;

namespace PSAdmin
{
    public partial class CRemoteSettingsDLL
    {
        /// <summary>
        /// No payload comes back, only a status and, on failure, an error string.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_RDSSessionCmd")]
        public static extern bool Sett_RDSSessionCmd(ulong hRemConn,
                                                     uint dwRDSID,
                                                     uint dwSessionID,
                                                     uint dwCommand,
                                                     ref IntPtr szError);

        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_RDSProcessCmd")]
        public static extern bool Sett_RDSProcessCmd(ulong hRemConn,
                                                     uint dwRDSID,
                                                     uint dwProcessID,
                                                     uint dwCommand,
                                                     ref IntPtr szError);
    }

    public partial class CRemoteSettings
    {
        /// <summary>
        /// sessionID and command are not validated here. A value the native side rejects shows up
        /// only as false plus its error text.
        /// </summary>
        public bool RDSSessionCmd(uint rdsID, uint sessionID, uint command, ref string error)
        {
            LogCall("RDSSessionCmd");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_RDSSessionCmd(m_handle, rdsID, sessionID, command, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same flow as RDSSessionCmd, with a process ID in place of the session ID.
        /// </summary>
        public bool RDSProcessCmd(uint rdsID, uint processID, uint command, ref string error)
        {
            LogCall("RDSProcessCmd");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_RDSProcessCmd(m_handle, rdsID, processID, command, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }
    }
}
