/*
 * Reads the status of one object as XML through Sett_GetServerStatus, addressed by a table ID and
 * an object ID, and parses the reply into the caller's XmlDocument.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace PSAdmin
{
    public partial class CRemoteSettingsDLL
    {
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetServerStatus")]
        public static extern bool Sett_GetServerStatus(ulong hRemConn,
                                                      uint dwTableID,
                                                      uint dwObjID,
                                                      ref IntPtr szXml,
                                                      ref IntPtr szError);
    }

    public partial class CRemoteSettings
    {
        public bool GetServerStatus(UInt32 dwTableID, UInt32 ObjID, ref XmlDocument xmlDoc, ref string error)
        {
            LogCall("GetServerStatus");
            if (0 == m_handle)
                return false;

            IntPtr xml = new IntPtr();
            IntPtr pErr = new IntPtr();

            // On failure xmlDoc is left as it was and only error changes.
            if (!(CRemoteSettingsDLL.Sett_GetServerStatus(m_handle, dwTableID, ObjID, ref(xml), ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            // LoadXml replaces the document's previous content. The native buffer is released only
            // after the string copy has been made.
            xmlDoc.LoadXml(Marshal.PtrToStringUni(xml));
            CRemoteSettingsDLL.Sett_FreeMem(xml);

            return true;
        }
    }
}
