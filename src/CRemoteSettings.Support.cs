/*
 * Submits a support request with an email and a description through the native library and hands
 * back a result string on success. It follows the shared zero-handle check, error copy and
 * Sett_FreeMem release.
 */
using System;
using System.Runtime.InteropServices;

namespace PSAdmin
{
    public partial class CRemoteSettingsDLL
    {
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SendSupportRequest")]
        public static extern bool Sett_SendSupportRequest(ulong hRemConn,
                                                         [MarshalAs(UnmanagedType.LPWStr)] string szEmail,
                                                         [MarshalAs(UnmanagedType.LPWStr)] string szDescription,
                                                         ref IntPtr szResult,
                                                         ref IntPtr szError);
    }

    public partial class CRemoteSettings
    {
        /// <summary>
        /// At most one of result and error is assigned per call: result on success, error on native
        /// failure. With a zero handle neither is touched.
        /// </summary>
        public bool SendSupportRequest(string email, string description, ref string result, ref string error)
        {
            LogCall("SendSupportRequest");
            if (0 == m_handle)
                return false;

            IntPtr pResult = new IntPtr();
            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_SendSupportRequest(m_handle, email, description, ref(pResult), ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            // The result text is copied into a managed string before Sett_FreeMem frees the native
            // buffer, and is passed on to the caller unchanged.
            result = Marshal.PtrToStringUni(pResult);
            CRemoteSettingsDLL.Sett_FreeMem(pResult);

            return true;
        }
    }
}
