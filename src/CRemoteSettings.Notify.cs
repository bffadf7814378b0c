/*
 * Sends an invitation email through Sett_SendInvitationEmail, scoped to the connection's current
 * site. It uses the same zero-handle check, error copy and Sett_FreeMem release as the other
 * CRemoteSettings wrappers.
 */
using System;
using System.Runtime.InteropServices;

namespace PSAdmin
{
    public partial class CRemoteSettingsDLL
    {
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SendInvitationEmail")]
        public static extern bool Sett_SendInvitationEmail(ulong hRemConn,
                                                          UInt32 dwSiteID,
                                                          [MarshalAs(UnmanagedType.LPWStr)] string szRecipients,
                                                          ref IntPtr szError);
    }

    public partial class CRemoteSettings
    {
        public bool SendInvitationEmail(string szRecipients, ref string error)
        {
            LogCall("SendInvitationEmail");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            // The site is not a parameter; it is whatever m_CurrSiteId holds at the time of the
            // call. szRecipients is passed through as one wide string, with no splitting or
            // checking here.
            if (!(CRemoteSettingsDLL.Sett_SendInvitationEmail(m_handle, m_CurrSiteId, szRecipients, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }
    }
}
