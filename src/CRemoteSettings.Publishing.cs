/*
 * Fetches one icon from the native library by numeric ID and returns it as a string. A zero
 * m_handle fails early, and a native failure yields the copied error text. The buffer that matches
 * the outcome is released with Sett_FreeMem after its contents are copied.
 */
using System;
using System.Runtime.InteropServices;

namespace PSAdmin
{
    public partial class CRemoteSettingsDLL
    {
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetIcon")]
        public static extern bool Sett_GetIcon(ulong hRemConn,
                                              UInt32 dwIconID,
                                              ref IntPtr szData,
                                              ref IntPtr szError);
    }

    public partial class CRemoteSettings
    {
        /// <summary>
        /// The icon stored under the ID (Sett_CreateIcon), base64-encoded.
        /// </summary>
        public bool GetIcon(UInt32 dwIconID, ref string data, ref string error)
        {
            LogCall("GetIcon");
            if (0 == m_handle)
                return false;

            IntPtr pData = new IntPtr();
            IntPtr pErr = new IntPtr();

            // data is assigned only on success. On failure, or with no handle, it keeps the
            // caller's value.
            if (!(CRemoteSettingsDLL.Sett_GetIcon(m_handle, dwIconID, ref(pData), ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            // The payload is copied as a UTF-16 string before its buffer is freed, and is handed
            // back as-is with no decoding here.
            data = Marshal.PtrToStringUni(pData);
            CRemoteSettingsDLL.Sett_FreeMem(pData);

            return true;
        }
    }
}
