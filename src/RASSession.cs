/*
 * Static helpers shared by the cmdlets: a process-wide remote settings object, a default guest
 * settings object created on first use, and conversions for secure strings, Unix seconds and web
 * URLs.
 */
using System;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Runtime.InteropServices;
using RASRemotingLib;
using RASRemotingLib.PSAdminCmdEngine;

namespace PSAdmin
{
    public class RASSession
    {
        /// <summary>
        /// Shared by all callers; VDITemplate uses it to encrypt and decrypt template passwords, so
        /// it must be assigned before those calls run.
        /// </summary>
        public static CRemoteSettings m_RemoteSettings;

        /// <summary>
        /// Default guest dafult settings helper object for cmdlet
        /// </summary>
        private static VDIGuestDefaulSettings m_VDIGuestDefSett;

        public static VDIGuestDefaulSettings VDIGuestDefSett
        {
            get
            {
                // Created on first access and then reused, so every caller gets the same instance
                // and sees changes made to it.
                if (m_VDIGuestDefSett == null)
                {
                    m_VDIGuestDefSett = new VDICmdletHelper().GetNewDefGuestSettings();
                }

                return m_VDIGuestDefSett;
            }
        }

        public static string SecureStringToString(System.Security.SecureString value)
        {
            IntPtr valuePtr = IntPtr.Zero;
            try
            {
                // Copies the secret into an unmanaged Unicode buffer; the finally block zeroes and
                // frees that buffer, but the returned managed string still holds the plain text.
                valuePtr = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }

        /// <summary>
        /// Convert unix time to UTC time
        /// </summary>
        /// <param name="unixTime">The unix time in seconds</param>
        /// <returns></returns>
        public static DateTime FromUnixTime(long unixTime)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            // Seconds count from the Unix epoch in UTC; 90 gives one minute thirty seconds past
            // it, and negative values fall before it.
            return epoch.AddSeconds(unixTime);
        }
        /// <summary>
        /// Check whether a url is valid or not
        /// </summary>
        /// <param name="strURL"></param>
        /// <returns></returns>
        public static bool CheckURLValid(string strURL)
        {
            Uri uriResult;

            // Only absolute http or https URLs pass; a relative path or an ftp URL returns false.
            return Uri.TryCreate(strURL, UriKind.Absolute, out uriResult)
                && (uriResult.Scheme == Uri.UriSchemeHttp
                || uriResult.Scheme == Uri.UriSchemeHttps);
        }

  


    }
}
