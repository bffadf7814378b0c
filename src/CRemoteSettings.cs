/*
 * Wraps a native settings library behind a managed object that keeps one session handle and the
 * site id the server reported when the session opened. Most methods log the call and return false
 * without touching their outputs when no session is open. They then call the matching native
 * function and copy any UTF-16 result or error text out of a native pointer into a string or an
 * XmlDocument, releasing that pointer with Sett_FreeMem. Connect must run before any handle-based
 * call, and it runs Init itself if needed. Disconnect clears the session and Shutdown releases the
 * native library. Object templates, validation and string encryption do not use a handle and work
 * without a session.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using RASAdminEngine.Core.Interface;

namespace PSAdmin
{
    public partial class CRemoteSettings
    {
        /// <summary>
        /// Native session handle returned by Sett_Connect; zero means no open session, and every
        /// method that checks it returns false at once without writing its error or output
        /// arguments, so a caller cannot tell "not connected" apart from a failure that carried no
        /// message.
        /// </summary>
        private ulong m_handle = 0;

        /// <summary>
        /// Result of the last Sett_Init call; Shutdown only calls into the native library while
        /// this is true, and Connect calls Init again whenever it is false.
        /// </summary>
        private bool m_Started = false;

        /// <summary>
        /// Site id reported by the server during Connect and reset to zero by Disconnect; many
        /// methods use it in place of a caller-supplied site id of zero.
        /// </summary>
        private UInt32 m_CurrSiteId = 0;

        public ILoggingHandler Logger { get; set; }

        /// <summary>
        /// Both this flag and a non-null Logger are required before LogCall writes anything, so
        /// either one alone keeps tracing silent.
        /// </summary>
        internal bool DebugLogs { get; set; }

        /// <summary>
        /// Writes one debug-level line per public call, with a fixed "RemoteSettings: " prefix
        /// followed by the method name, e.g. "RemoteSettings: Connect".
        /// </summary>
        private void LogCall(string call)
        {
            if (DebugLogs && Logger != null)
                Logger.Log("RemoteSettings: " + call, LogLevel.Debug);
        }

        /// <summary>
        /// Starts the native library with the fixed client name "PowerShell" and records whether it
        /// started; it does not open a session and does not need a handle.
        /// </summary>
        public void Init()
        {
            LogCall("Init");
            m_Started = CRemoteSettingsDLL.Sett_Init("PowerShell");
        }

        public void Shutdown()
        {
            LogCall("Shutdown");
            // Guarded so the native shutdown only runs after a successful Init; calling Shutdown
            // twice makes the second call only log.
            if (m_Started)
            {
                CRemoteSettingsDLL.Sett_Shutdown();
                // Inside this branch m_Started is always true, so negating it sets it to false,
                // and a later Connect will run Init again.
                m_Started = !m_Started;
            }
        }

        /// <summary>
        /// Opens a session and returns true when the native call hands back a non-zero handle; on
        /// failure it turns the native status code into a short message in error and leaves error
        /// untouched on success.
        /// </summary>
        public bool Connect(string username, string password, string server, ref string error)
        {
            LogCall("Connect");
            // Lazy start: callers may go straight to Connect without calling Init first.
            if (!m_Started)
            {
                Init();
            }

            uint code = 0;
            // The native call fills m_CurrSiteId through its ref argument, so after a successful
            // connect every method that defaults a zero site id uses the site reported here, and
            // it also writes the status code used below when the handle comes back zero.
            m_handle = CRemoteSettingsDLL.Sett_Connect(username, password, server, ref(m_CurrSiteId), ref(code));

            if (0 == m_handle)
            {
                // Maps the native status code to text, for example code 2 gives "Invalid
                // Credentials"; any code not listed, including 0, falls to "Internal Error".
                switch (code)
                {
                    case 1:
                        error = "Failed to Connect";
                        break;
                    case 2:
                        error = "Invalid Credentials";
                        break;
                    case 3:
                        error = "Invalid Permissions";
                        break;
                    default:
                        error = "Internal Error";
                        break;
                }
            }
            return m_handle != 0;
        }

        /// <summary>
        /// Returns false when there is no session or when the native disconnect fails; only a
        /// successful native disconnect clears the handle.
        /// </summary>
        public bool Disconnect()
        {
            LogCall("Disconnect");
            if (m_handle == 0)
                return false;

            // Cleared before the native call, so after a failed disconnect the handle is still set
            // but the remembered site is already zero, and later calls that default a zero site id
            // will pass zero.
            m_CurrSiteId = 0;
            if (CRemoteSettingsDLL.Sett_Disconnect(m_handle))
            {
                m_handle = 0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the cached site id without calling native code; it is zero before the first
        /// Connect and after Disconnect.
        /// </summary>
        public UInt32 GetCurrentSiteId()
        {
            LogCall("GetCurrentSiteId");
            return m_CurrSiteId;
        }

        /// <summary>
        /// Asks the server to apply pending settings through the open session; on failure the
        /// native side supplies the message through tmpErr.
        /// </summary>
        public bool ApplySettings(ref string error)
        {
            LogCall("ApplySettings");
            if (0 == m_handle)
                return false;

            // Native error text comes back as a pointer to a UTF-16 string allocated on the native
            // side; the same pattern of copying it into a managed string and then releasing it
            // with Sett_FreeMem repeats in nearly every method below.
            IntPtr tmpErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_ApplySettings(m_handle, ref(tmpErr))))
            {
                // The copy must happen before Sett_FreeMem, because after the free the pointer no
                // longer refers to valid text; if the pointer stays zero, Marshal.PtrToStringUni
                // returns null and error becomes null.
                error = Marshal.PtrToStringUni(tmpErr);
                CRemoteSettingsDLL.Sett_FreeMem(tmpErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fetches a blank template for a new object of the given table as XML; it does not check
        /// m_handle, so it can be called without a session.
        /// </summary>
        public bool GetNewListObject(UInt32 dwTableID, string szName, ref UInt32 dwSiteID, ref XmlDocument xmlDoc)
        {
            LogCall("GetNewListObject");
            // Worked example: with dwSiteID 0, a non-Site table and m_CurrSiteId 5 from Connect,
            // the native call gets 5 and the caller's variable is also set to 5 through ref; for
            // the Site table a zero is passed through unchanged.
            if (dwSiteID == 0 && dwTableID != (uint)RASObjects.Site)
            {
                dwSiteID = this.m_CurrSiteId;
            }

            IntPtr buffer = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetNewListObj(dwTableID, szName, dwSiteID, ref(buffer))))
                return false;

            // LoadXml replaces the whole content of the caller's document in place and throws
            // XmlException if the returned text is not well-formed XML.
            xmlDoc.LoadXml(Marshal.PtrToStringUni(buffer));

            CRemoteSettingsDLL.Sett_FreeMem(buffer);

            return true;
        }

        /// <summary>
        /// Creates a new list object from the caller's XML and returns its new id; Install,
        /// Restart, the credentials and agentOSType are forwarded unchanged to the native call.
        /// </summary>
        public bool SaveNewListObject(UInt32 dwTableID, string szName, XmlDocument xmlDoc, bool Install, bool Restart, string UserName, string Password, uint agentOSType, ref UInt32 siteID, ref UInt32 objID, ref string error)
        {
            LogCall("SaveNewListObject");
            if (0 == this.m_handle)
                return false;
            // Same site rule as GetNewListObject: a zero site for any table other than Site
            // becomes the connected site, and the caller sees the resolved value through ref.
            if (siteID == 0 && dwTableID != (uint)RASObjects.Site)
            {
                siteID = this.m_CurrSiteId;
            }

            uint newObjID = 0;
            IntPtr pError = new IntPtr();

            // The document is serialized with OuterXml, so the native side receives the full XML
            // text, including the root element.
            if (!(CRemoteSettingsDLL.Sett_SaveNewListObj(this.m_handle, dwTableID, szName, xmlDoc.OuterXml, Install, Restart, UserName, Password, agentOSType, siteID, ref(newObjID), ref(pError))))
            {
                error = Marshal.PtrToStringUni(pError);
                CRemoteSettingsDLL.Sett_FreeMem(pError);
                return false;
            }

            // The new id goes into a local first, so a failed save leaves the caller's objID
            // exactly as it was.
            objID = newObjID;

            return true;
        }

        /// <summary>
        /// Deletes a list object by table and id; Uninstall and the credentials are forwarded for
        /// the native side to use.
        /// </summary>
        public bool RemoveListObj(UInt32 dwTableID, string szName, UInt32 dwID, Boolean Uninstall, String UserName, String Password, uint agentOSType, ref string error)
        {
            LogCall("RemoveListObj");
            if (0 == m_handle)
                return false;

            IntPtr pError = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_RemoveListObj(m_handle, dwTableID, szName, dwID, Uninstall, UserName, Password, agentOSType, ref(pError))))
            {
                error = Marshal.PtrToStringUni(pError);
                CRemoteSettingsDLL.Sett_FreeMem(pError);
                return false;
            }

            // On success the native pointer is read as well, so error may hold a message even when
            // the method returns true, or null when the pointer stays zero.
            error = Marshal.PtrToStringUni(pError);
            CRemoteSettingsDLL.Sett_FreeMem(pError);

            return true;
        }

        /// <summary>
        /// Looks an object up by name within a site and returns its id and XML; bLock is forwarded
        /// to the native call.
        /// </summary>
        public bool GetListObjByName(UInt32 dwTableID, string szName, Boolean bLock, ref UInt32 siteID, ref XmlDocument xmlDoc, ref UInt32 objID, ref string error)
        {
            LogCall("GetListObjByName");
            if (0 == m_handle)
                return false;

            if (siteID == 0 && dwTableID != (uint)RASObjects.Site)
            {
                siteID = m_CurrSiteId;
            }

            IntPtr pError = new IntPtr();
            IntPtr xml = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetListObjByName(m_handle, dwTableID, szName, bLock, siteID, ref(xml), ref(objID), ref(pError))))
            {
                error = Marshal.PtrToStringUni(pError);
                CRemoteSettingsDLL.Sett_FreeMem(pError);
                return false;
            }

            // An objID of zero after a successful call returns true with xmlDoc left untouched, so
            // callers must test objID, not the return value, to learn whether an object by that
            // name exists.
            if (objID == 0)
            {
                return true;
            }

            xmlDoc.LoadXml(Marshal.PtrToStringUni(xml));

            CRemoteSettingsDLL.Sett_FreeMem(xml);

            return true;
        }

        /// <summary>
        /// Reads one object by id; the site it belongs to is returned through siteID and is never
        /// used as input.
        /// </summary>
        public bool GetListObjByID(UInt32 dwTableID, UInt32 ObjID, Boolean bLock, ref XmlDocument xmlDoc, ref UInt32 siteID, ref string error)
        {
            LogCall("GetListObjByID");
            if (0 == m_handle)
                return false;

            // Zeroed before the call so any value the caller passed in is discarded and the output
            // comes only from the native side.
            siteID = 0;

            IntPtr pError = new IntPtr();
            IntPtr xml = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetListObjByID(m_handle, dwTableID, ObjID, bLock, ref(xml), ref(siteID), ref(pError))))
            {
                error = Marshal.PtrToStringUni(pError);
                CRemoteSettingsDLL.Sett_FreeMem(pError);
                return false;
            }

            // A zero XML pointer after success leaves xmlDoc unchanged instead of loading a null
            // string.
            if (xml != IntPtr.Zero)
            {
                xmlDoc.LoadXml(Marshal.PtrToStringUni(xml));

                CRemoteSettingsDLL.Sett_FreeMem(xml);
            }

            return true;
        }

        /// <summary>
        /// Returns every object of a table for one site as a single XML document, using the same
        /// zero-site rule as the other list methods.
        /// </summary>
        public bool GetListOfListObj(UInt32 dwTableID, ref XmlDocument xmlDoc, ref UInt32 siteID, ref string error)
        {
            LogCall("GetListOfListObj");
            if (0 == m_handle)
                return false;

            if (siteID == 0 && dwTableID != (uint)RASObjects.Site)
            {
                siteID = m_CurrSiteId;
            }

            IntPtr pError = new IntPtr();
            IntPtr xml = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetListOfListObj(m_handle, dwTableID, siteID, ref(xml), ref(pError))))
            {
                error = Marshal.PtrToStringUni(pError);
                CRemoteSettingsDLL.Sett_FreeMem(pError);
                return false;
            }

            xmlDoc.LoadXml(Marshal.PtrToStringUni(xml));

            CRemoteSettingsDLL.Sett_FreeMem(xml);

            return true;
        }

        /// <summary>
        /// Updates an existing list object; unlike the read methods, siteID is passed through as
        /// given with no zero-site default.
        /// </summary>
        public bool SetListObj(UInt32 dwTableID, UInt32 ObjID, UInt32 siteID, string szName, UInt32 flags, XmlDocument xmlDoc, ref string error)
        {
            LogCall("SetListObj");
            if (0 == m_handle)
                return false;

            IntPtr pError = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_SetListObj(m_handle, dwTableID, ObjID, siteID, szName, flags, xmlDoc.OuterXml, ref(pError))))
            {
                error = Marshal.PtrToStringUni(pError);
                CRemoteSettingsDLL.Sett_FreeMem(pError);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlocks one object by table and id; it takes no site argument.
        /// </summary>
        public bool UnlockObjByID(UInt32 dwTableID, UInt32 ObjID, ref string error)
        {
            LogCall("UnlockObjByID");
            if (0 == m_handle)
                return false;

            IntPtr tmpErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_UnlockObjByID(m_handle, dwTableID, ObjID, ref(tmpErr))))
            {
                error = Marshal.PtrToStringUni(tmpErr);
                CRemoteSettingsDLL.Sett_FreeMem(tmpErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a blank published-object template without a session; a zero siteId becomes the
        /// connected site for every type, with no Site-table exception, and the caller does not see
        /// the change because siteId is passed by value.
        /// </summary>
        public bool GetNewPubObj(UInt32 dwType, string szName, UInt32 siteId, ref XmlDocument xmlDocOut)
        {
            LogCall("GetNewPubObj");
            if (siteId == 0)
            {
                siteId = this.m_CurrSiteId;
            }

            IntPtr ptr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetNewPubObj(dwType, szName, siteId, ref(ptr))))
                return false;

            xmlDocOut.LoadXml(Marshal.PtrToStringUni(ptr));

            CRemoteSettingsDLL.Sett_FreeMem(ptr);

            return true;
        }

        /// <summary>
        /// Creates a published object under dwParentID from the caller's XML; dwSiteID is not
        /// defaulted, and dwPrevious and dwID are handed straight to the native call by ref, so
        /// they hold whatever the native side writes, even when it fails.
        /// </summary>
        public bool CreatePubObj(UInt32 dwType, string szName, UInt32 dwParentID, UInt32 dwIconID, UInt32 dwHDIconID, UInt32 dwSiteID, XmlDocument xmlDocIn, ref UInt32 dwPrevious, ref UInt32 dwID, ref XmlDocument xmlDocOut, ref string error)
        {
            LogCall("CreatePubObj");
            if (0 == m_handle)
                return false;

            IntPtr pError = new IntPtr();

            IntPtr buffer = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_CreatePubObj(m_handle, dwType, szName, dwParentID, dwIconID, dwHDIconID, dwSiteID, xmlDocIn.OuterXml, ref(dwPrevious), ref(dwID), ref(buffer), ref(pError))))
            {
                error = Marshal.PtrToStringUni(pError);
                CRemoteSettingsDLL.Sett_FreeMem(pError);
                return false;
            }

            // On success the native side also returns the stored object as XML, which replaces
            // xmlDocOut.
            xmlDocOut.LoadXml(Marshal.PtrToStringUni(buffer));

            CRemoteSettingsDLL.Sett_FreeMem(buffer);

            return true;
        }

        /// <summary>
        /// Deletes a published object by id alone.
        /// </summary>
        public bool RemovePubObj(UInt32 dwID, ref string error)
        {
            LogCall("RemovePubObj");
            if (0 == m_handle)
                return false;

            IntPtr tmpErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_RemovePubObj(m_handle, dwID, ref(tmpErr))))
            {
                error = Marshal.PtrToStringUni(tmpErr);
                CRemoteSettingsDLL.Sett_FreeMem(tmpErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads one published object; the enum type is cast to uint because the native call takes
        /// a plain number.
        /// </summary>
        public bool GetPubObjByID(UInt32 dwID, RASPubObjects objType, UInt32 dwSiteID, Boolean bLock, ref XmlDocument xmlDoc, ref string error)
        {
            LogCall("GetPubObjByID");
            if (0 == m_handle)
                return false;

            IntPtr tmpErr = new IntPtr();

            IntPtr buffer = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetPubObjByID(m_handle, dwID, (uint)objType, dwSiteID, bLock, ref(buffer), ref(tmpErr))))
            {
                error = Marshal.PtrToStringUni(tmpErr);
                CRemoteSettingsDLL.Sett_FreeMem(tmpErr);
                return false;
            }

            xmlDoc.LoadXml(Marshal.PtrToStringUni(buffer));

            CRemoteSettingsDLL.Sett_FreeMem(buffer);

            return true;
        }

        /// <summary>
        /// Lists published objects filtered by parent, name, type and site; the filter values are
        /// forwarded unchanged, so their meaning is decided on the native side.
        /// </summary>
        public bool GetListOfPubObj(UInt32 parentID, string pubName, RASPubObjects pubType, UInt32 SiteId, Boolean bLock, ref XmlDocument xmlDoc, ref string error)
        {
            LogCall("GetListOfPubObj");
            if (0 == m_handle)
                return false;

            IntPtr tmpErr = new IntPtr();
            IntPtr buffer = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetListOfPubObj(m_handle, parentID, pubName, (uint)pubType, SiteId, bLock, ref(buffer), ref(tmpErr))))
            {
                error = Marshal.PtrToStringUni(tmpErr);
                CRemoteSettingsDLL.Sett_FreeMem(tmpErr);
                return false;
            }

            xmlDoc.LoadXml(Marshal.PtrToStringUni(buffer));

            CRemoteSettingsDLL.Sett_FreeMem(buffer);

            return true;
        }

        /// <summary>
        /// Updates a published object's type, name, icons and XML settings in one native call.
        /// </summary>
        public bool SetPubObj(UInt32 dwObjID, UInt32 dwPubType, string szPubName, UInt32 dwIconID, UInt32 dwHDIconID, XmlDocument xmlDoc, ref string error)
        {
            LogCall("SetPubObj");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_SetPubObj(m_handle, dwObjID, dwPubType, szPubName, dwIconID, dwHDIconID, xmlDoc.OuterXml, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Imports an icon from a file on disk by index and returns two icon ids, which match the
        /// dwIconID and dwHDIconID arguments that CreatePubObj and SetPubObj accept.
        /// </summary>
        public bool CreateIcon(string szFilePath, UInt32 dwIconIndex, ref UInt32 dwIconID, ref UInt32 dwHDIconID, ref string error)
        {
            LogCall("CreateIcon");
            if (0 == m_handle)
                return false;

            IntPtr tmpErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_CreateIcon(m_handle, szFilePath, dwIconIndex, ref(dwIconID), ref(dwHDIconID), ref(tmpErr))))
            {
                error = Marshal.PtrToStringUni(tmpErr);
                CRemoteSettingsDLL.Sett_FreeMem(tmpErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Locks a whole table by id; UnlockTable below takes the same table id.
        /// </summary>
        public bool LockTable(UInt32 dwTableID, ref string error)
        {
            LogCall("LockTable");
            if (0 == m_handle)
                return false;

            IntPtr tmpErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_LockTable(m_handle, dwTableID, ref(tmpErr))))
            {
                error = Marshal.PtrToStringUni(tmpErr);
                CRemoteSettingsDLL.Sett_FreeMem(tmpErr);
                return false;
            }

            return true;
        }

        public bool UnlockTable(UInt32 dwTableID, ref string error)
        {
            LogCall("UnlockTable");
            if (0 == m_handle)
                return false;

            IntPtr tmpErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_UnlockTable(m_handle, dwTableID, ref(tmpErr))))
            {
                error = Marshal.PtrToStringUni(tmpErr);
                CRemoteSettingsDLL.Sett_FreeMem(tmpErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads a whole table as XML; the native buffer is also handed back through rawData, and
        /// this method frees it only when bLock is false.
        /// </summary>
        public bool GetGenTable(Boolean bLock, UInt32 dwTableID, ref XmlDocument xmlDoc, ref UInt32 dwSiteID, ref IntPtr rawData, ref string error)
        {
            LogCall("GetGenTable");
            if (0 == m_handle)
                return false;

            // Here any zero site becomes the connected site, including for the Site table, unlike
            // the list-object methods above.
            if (dwSiteID == 0)
            {
                dwSiteID = m_CurrSiteId;
            }

            IntPtr tmpErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetGenTable(m_handle, dwTableID, dwSiteID, bLock, ref(rawData), ref(tmpErr))))
            {
                error = Marshal.PtrToStringUni(tmpErr);
                CRemoteSettingsDLL.Sett_FreeMem(tmpErr);
                return false;
            }

            xmlDoc.LoadXml(Marshal.PtrToStringUni(rawData));

            // With bLock true the buffer in rawData is left allocated for the caller after it has
            // been parsed; with bLock false it is released here, and rawData then still holds the
            // now-released address.
            if (!bLock)
                CRemoteSettingsDLL.Sett_FreeMem(rawData);

            return true;
        }

        /// <summary>
        /// Writes a whole table back from XML; rawdata is passed to the native call by ref and is
        /// not freed here, and a zero site becomes the connected site.
        /// </summary>
        public bool SetGenTable(UInt32 dwTableID, UInt32 dwSiteID, XmlDocument xmlDoc, ref IntPtr rawdata, ref string error)
        {
            LogCall("SetGenTable");
            if (0 == m_handle)
                return false;

            if (dwSiteID == 0)
            {
                dwSiteID = m_CurrSiteId;
            }

            IntPtr tmpErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_SetGenTable(m_handle, dwTableID, dwSiteID, xmlDoc.OuterXml, ref(rawdata), ref(tmpErr))))
            {
                error = Marshal.PtrToStringUni(tmpErr);
                CRemoteSettingsDLL.Sett_FreeMem(tmpErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the default settings object of a table; a zero site becomes the connected site and
        /// the caller sees the resolved value through ref.
        /// </summary>
        public bool GetDefaultListObj(UInt32 dwTableId, Boolean bLock, ref XmlDocument xmlDoc, ref UInt32 dwSiteID, ref string error)
        {
            LogCall("GetDefaultListObj");
            if (0 == m_handle)
                return false;

            if (dwSiteID == 0)
            {
                dwSiteID = this.m_CurrSiteId;
            }
            IntPtr buffer = new IntPtr();
            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetDefaultListObj(m_handle, dwTableId, dwSiteID, bLock, ref(buffer), ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            xmlDoc.LoadXml(Marshal.PtrToStringUni(buffer));

            CRemoteSettingsDLL.Sett_FreeMem(buffer);

            return true;
        }

        /// <summary>
        /// Writes a table's default object; dwSiteID is passed as given with no zero-site default.
        /// </summary>
        public bool SetDefaultListObj(UInt32 dwTableId, UInt32 dwSiteID, XmlDocument xmlDoc, ref string error)
        {
            LogCall("SetDefaultListObj");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_SetDefaultListObj(m_handle, dwTableId, dwSiteID, xmlDoc.OuterXml, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads HALB settings for a table and site as XML; the length written by the native call
        /// is not used after the call.
        /// </summary>
        public bool GetHALBSettings(UInt32 dwTableID, UInt32 dwSiteID, ref XmlDocument xmlDoc, ref string error)
        {
            LogCall("GetHALBSettings");
            if (0 == m_handle)
                return false;

            IntPtr buffer = new IntPtr();
            UInt32 length = 0;
            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetHALBSett(m_handle, dwTableID, dwSiteID, ref(buffer), ref(length), ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            xmlDoc.LoadXml(Marshal.PtrToStringUni(buffer));

            CRemoteSettingsDLL.Sett_FreeMem(buffer);

            return true;
        }

        /// <summary>
        /// Writes HALB settings from XML for the given table and site, with no zero-site default.
        /// </summary>
        public bool SetHALBSettings(UInt32 dwTableID, UInt32 dwSiteID, XmlDocument xmlDoc, ref string error)
        {
            LogCall("SetHALBSettings");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_SetHALBSett(m_handle, dwTableID, dwSiteID, xmlDoc.OuterXml, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the native result directly; this call gives no error text, so a false result
        /// carries no message.
        /// </summary>
        public bool Init_HALB(UInt32 dwSiteID, string server, string password)
        {
            LogCall("Init_HALB");
            if (0 == m_handle)
                return false;

            return CRemoteSettingsDLL.Sett_Init_HALB(m_handle, dwSiteID, server, password);
        }

        /// <summary>
        /// The three path arguments are forwarded as single strings with no splitting or checking
        /// here, so any list format is up to the native side.
        /// </summary>
        public bool UploadFiles(string FileNames, string LocalPaths, string RemotePaths, ref string error)
        {
            LogCall("UploadFiles");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_UploadFiles(m_handle, FileNames, LocalPaths, RemotePaths, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks a certificate file and a private key file without a session; only a failed check
        /// fills error.
        /// </summary>
        public bool ValidSSLFiles(string szCertificateFile, string szPrivateKeyFiles, ref string error)
        {
            LogCall("ValidSSLFiles");
            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_ValidSSLFiles(szCertificateFile, szPrivateKeyFiles, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Encrypts without a session; enclength is written by the native call through ref, while
        /// encstring is only set on success.
        /// </summary>
        public bool EncryptString(string stringtoenc, ref string encstring, ref UInt32 enclength)
        {
            LogCall("EncryptString");
            IntPtr retVal = new IntPtr();

            bool ret = CRemoteSettingsDLL.Sett_Enc(stringtoenc, ref(retVal), ref(enclength));
            if (ret)
            {
                encstring = Marshal.PtrToStringUni(retVal);
                CRemoteSettingsDLL.Sett_FreeMem(retVal);
            }

            return ret;
        }

        /// <summary>
        /// Decrypts without a session; decstring keeps its old value when the native call fails.
        /// </summary>
        public bool DecriptString(string stringtodec, ref string decstring)
        {
            LogCall("DecriptString");
            IntPtr retVal = new IntPtr();

            bool ret = CRemoteSettingsDLL.Sett_Dec(stringtodec, ref(retVal));
            if (ret)
            {
                decstring = Marshal.PtrToStringUni(retVal);
                CRemoteSettingsDLL.Sett_FreeMem(retVal);
            }

            return ret;
        }

        /// <summary>
        /// Unlike the other methods, the native text is read and freed whatever ret is, so result
        /// carries the native message on both success and failure.
        /// </summary>
        public bool ActivateLicense(string email, string password, string licenseKey, Boolean bActivate, ref string result)
        {
            LogCall("ActivateLicense");
            if (0 == m_handle)
                return false;

            IntPtr ptr = new IntPtr();

            bool ret = CRemoteSettingsDLL.Sett_ActivateLicense(m_handle, email, password, licenseKey, bActivate, ref(ptr));
            result = Marshal.PtrToStringUni(ptr);
            CRemoteSettingsDLL.Sett_FreeMem(ptr);

            return ret;
        }

        /// <summary>
        /// Success returns at once, so error is only read and freed on failure; flag is forwarded
        /// unchanged.
        /// </summary>
        public bool Export(string smPath, int flag, ref string error)
        {
            LogCall("Export");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (CRemoteSettingsDLL.Sett_Export(m_handle, smPath, flag, ref(pErr)))
                return true;

            error = Marshal.PtrToStringUni(pErr);
            CRemoteSettingsDLL.Sett_FreeMem(pErr);

            return false;
        }

        /// <summary>
        /// Same shape as Export: the file at smPath and the flag go straight to the native import,
        /// and error is set only on failure.
        /// </summary>
        public bool Import(string smPath, int flag, ref string error)
        {
            LogCall("Import");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (CRemoteSettingsDLL.Sett_Import(m_handle, smPath, flag, ref(pErr)))
                return true;

            error = Marshal.PtrToStringUni(pErr);
            CRemoteSettingsDLL.Sett_FreeMem(pErr);

            return false;
        }

        /// <summary>
        /// Returns every admin object as one XML document; it takes no site or filter arguments.
        /// </summary>
        public bool GetListOfAdminObj(ref XmlDocument xmlDoc, ref string error)
        {
            LogCall("GetListOfAdminObj");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();
            IntPtr xml = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetListOfAdminObj(m_handle, ref(xml), ref(pErr))))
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
        /// Looks an admin up by SID; ObjID is filled by the native call through ref, and a zero XML
        /// pointer after success leaves xmlDoc unchanged.
        /// </summary>
        public bool GetAdminObj(string SID, Boolean bLock, ref UInt32 ObjID, ref XmlDocument xmlDoc, ref string error)
        {
            LogCall("GetAdminObj");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();
            IntPtr xml = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetAdminObj(m_handle, SID, bLock, ref(ObjID), ref(xml), ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            if (xml != IntPtr.Zero)
            {
                xmlDoc.LoadXml(Marshal.PtrToStringUni(xml));
                CRemoteSettingsDLL.Sett_FreeMem(xml);
            }

            return true;
        }

        /// <summary>
        /// Gets a blank admin template by name without a session.
        /// </summary>
        public bool GetNewAdminObj(string szName, ref XmlDocument xmlDoc)
        {
            LogCall("GetNewAdminObj");
            IntPtr xml = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetNewAdminObj(szName, ref(xml))))
                return false;

            xmlDoc.LoadXml(Marshal.PtrToStringUni(xml));

            CRemoteSettingsDLL.Sett_FreeMem(xml);

            return true;
        }

        /// <summary>
        /// Saves a new admin; the new id goes through a local, so a failed save leaves the caller's
        /// objID unchanged.
        /// </summary>
        public bool SaveNewAdminObj(string szName, XmlDocument xmlDoc, string szSID, uint dwAdmintype, ref UInt32 objID, ref string error)
        {
            LogCall("SaveNewAdminObj");
            if (0 == m_handle)
                return false;

            uint newObjID = 0;
            IntPtr pError = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_SaveNewAdminObj(m_handle, szName, xmlDoc.OuterXml, szSID, dwAdmintype, ref(newObjID), ref(pError))))
            {
                error = Marshal.PtrToStringUni(pError);
                CRemoteSettingsDLL.Sett_FreeMem(pError);
                return false;
            }

            objID = newObjID;

            return true;
        }

        /// <summary>
        /// Deletes an admin by id, with forceDelete forwarded unchanged to the native call.
        /// </summary>
        public bool RemoveAdminObj(UInt32 dwID, Boolean forceDelete, ref string error)
        {
            LogCall("RemoveAdminObj");
            if (0 == m_handle)
                return false;

            IntPtr pError = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_RemoveAdminObj(m_handle, dwID, forceDelete, ref(pError))))
            {
                error = Marshal.PtrToStringUni(pError);
                CRemoteSettingsDLL.Sett_FreeMem(pError);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Updates an admin's name, SID, type, enabled state and XML settings in one native call.
        /// </summary>
        public bool SetAdminObj(uint ObjID, string szName, string szSID, uint dwAdminType, bool bEnabled, XmlDocument xmlDoc, ref string error)
        {
            LogCall("SetAdminObj");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_SetAdminObj(m_handle, ObjID, szName, szSID, dwAdminType, bEnabled, xmlDoc.OuterXml, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends a test mail to the recipients string as given; only failure fills error.
        /// </summary>
        public bool SendTestMail(string szRecipients, ref string error)
        {
            LogCall("SendTestMail");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_SendTestMail(m_handle, szRecipients, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A zero SiteID becomes the connected site, but the parameter is by value, so the caller's
        /// variable is not updated.
        /// </summary>
        public bool GetListOfPersGuests(uint SiteID, ref XmlDocument xmlDoc, ref string error)
        {
            LogCall("GetListOfPersGuests");
            if (0 == m_handle)
                return false;

            if (SiteID == 0)
            {
                SiteID = this.m_CurrSiteId;
            }

            IntPtr pErr = new IntPtr();
            IntPtr xml = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetListOfPersGuestObj(m_handle, SiteID, ref(xml), ref(pErr))))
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
        /// Removes one persistent guest, identified by host id and guest string, from a site; a
        /// zero SiteID becomes the connected site.
        /// </summary>
        public bool RemovePersGuestByID(UInt32 hostID, string guestID, UInt32 SiteID, ref string error)
        {
            LogCall("RemovePersGuestByID");
            if (0 == m_handle)
                return false;

            if (SiteID == 0)
            {
                SiteID = this.m_CurrSiteId;
            }

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_RemovePersGuestObjByID(m_handle, hostID, guestID, SiteID, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Lists the virtual machines of a VDI host as XML for one site, with the same zero-site
        /// default.
        /// </summary>
        public bool GetVMList(string Id, uint VDIHostID, uint siteID, ref XmlDocument xmlDoc, ref string error)
        {
            LogCall("GetVMList");
            if (0 == m_handle)
                return false;

            if (siteID == 0)
            {
                siteID = m_CurrSiteId;
            }

            IntPtr pErr = new IntPtr();
            IntPtr xml = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetVMList(m_handle, Id, VDIHostID, siteID, ref(xml), ref(pErr))))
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
        /// Sends the numeric VMAction to one guest on a VDI host; the action code is forwarded
        /// unchanged.
        /// </summary>
        public bool VDIControlGuest(string Id, UInt32 VDIHostID, UInt32 siteID, UInt32 VMAction, ref string error)
        {
            LogCall("VDIControlGuest");
            if (0 == this.m_handle)
                return false;

            if (siteID == 0)
            {
                siteID = this.m_CurrSiteId;
            }

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_VDIControlGuest(m_handle, Id, VDIHostID, siteID, VMAction, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the default VDI guest settings template without a session.
        /// </summary>
        public bool GetNewDefVDIGuestSettingsObject(ref XmlDocument xmlDoc)
        {
            LogCall("GetNewDefVDIGuestSettingsObject");
            IntPtr xml = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_GetNewDefGuestSettObj(ref(xml))))
                return false;

            xmlDoc.LoadXml(Marshal.PtrToStringUni(xml));

            CRemoteSettingsDLL.Sett_FreeMem(xml);

            return true;
        }

        /// <summary>
        /// Creates a VDI guest object from the caller's XML; siteID is passed as given, with no
        /// zero-site default.
        /// </summary>
        public bool NewVDIGuestObj(
            uint hostID,
            uint siteID,
            string hostName,
            string guestID,
            string computerName,
            uint flags,
            bool install,
            string username,
            string password,
            XmlDocument xmlDoc,
            ref string error)
        {
            LogCall("NewVDIGuestObj");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_NewVDIGuestObj(m_handle, hostID, siteID, hostName, guestID, computerName, flags, xmlDoc.OuterXml, install, username, password, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes a VDI guest; clearAgentVersion and the install credentials are forwarded
        /// unchanged.
        /// </summary>
        public bool RemoveVDIGuestObj(
            uint hostID,
            uint siteID,
            string hostName,
            string guestID,
            string computerName,
            uint flags,
            bool install,
            string username,
            string password,
            bool clearAgentVersion,
            XmlDocument xmlDoc,
            ref string error)
        {
            LogCall("RemoveVDIGuestObj");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            bool retVal = CRemoteSettingsDLL.Sett_RemoveVDIGuestObj(m_handle, hostID, siteID, hostName, guestID, computerName, flags, xmlDoc.OuterXml, install, username, password, clearAgentVersion, ref(pErr));
            // Any non-zero error pointer is read and freed whatever retVal is, so error may be set
            // on success too and is left unchanged when the pointer stays zero.
            if (pErr != IntPtr.Zero)
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
            }

            return retVal;
        }

        /// <summary>
        /// Saves a new VDI template for a host and guest; a zero siteID becomes the connected site
        /// and is written back through ref, and objID is only set on success.
        /// </summary>
        public bool SaveNewVDITemplateObject(string szName, XmlDocument xmlDoc, UInt32 hostID, string szGuestID, ref uint siteID, ref UInt32 objID, ref string error)
        {
            LogCall("SaveNewVDITemplateObject");
            if (0 == m_handle)
                return false;

            if (siteID == 0)
            {
                siteID = this.m_CurrSiteId;
            }

            uint newObjID = 0;
            IntPtr pError = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_SaveNewVDITemplateObj(m_handle, szName, xmlDoc.OuterXml, hostID, siteID, szGuestID, ref(newObjID), ref(pError))))
            {
                error = Marshal.PtrToStringUni(pError);
                CRemoteSettingsDLL.Sett_FreeMem(pError);
                return false;
            }

            objID = newObjID;

            return true;
        }

        /// <summary>
        /// When bDeleteAllCreatedGuests is true the native call is asked to remove the guests made
        /// from this template too; error is read on both success and failure.
        /// </summary>
        public bool RemoveVDITemplateObj(string szName, UInt32 dwID, Boolean bDeleteAllCreatedGuests, ref string error)
        {
            LogCall("RemoveVDITemplateObj");
            if (0 == m_handle)
                return false;

            IntPtr pError = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_RemoveVDITemplateObj(m_handle, szName, dwID, bDeleteAllCreatedGuests, ref(pError))))
            {
                error = Marshal.PtrToStringUni(pError);
                CRemoteSettingsDLL.Sett_FreeMem(pError);
                return false;
            }

            // A successful removal can still return a message, so the pointer is read and freed
            // here as well.
            error = Marshal.PtrToStringUni(pError);
            CRemoteSettingsDLL.Sett_FreeMem(pError);

            return true;
        }

        /// <summary>
        /// Updates a VDI template's name, flags and XML settings for the given site with no
        /// zero-site default.
        /// </summary>
        public bool SetVDITemplateObj(UInt32 ObjID, UInt32 siteID, string szName, uint flags, XmlDocument xmlDoc, ref string error)
        {
            LogCall("SetVDITemplateObj");
            if (0 == m_handle)
                return false;

            IntPtr pErr = new IntPtr();

            if (!(CRemoteSettingsDLL.Sett_SetVDITemplateObj(m_handle, ObjID, siteID, szName, flags, xmlDoc.OuterXml, ref(pErr))))
            {
                error = Marshal.PtrToStringUni(pErr);
                CRemoteSettingsDLL.Sett_FreeMem(pErr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same contract as EncryptString but calls the template-password variant; encstring is
        /// only written on success.
        /// </summary>
        public bool EncryptTemplatePassStr(string stringtoenc, ref string encstring, ref UInt32 enclength)
        {
            LogCall("EncryptTemplatePassStr");
            IntPtr retVal = new IntPtr();

            bool ret = CRemoteSettingsDLL.Sett_EncTemplatePass(stringtoenc, ref(retVal), ref(enclength));
            if (ret)
            {
                encstring = Marshal.PtrToStringUni(retVal);
                CRemoteSettingsDLL.Sett_FreeMem(retVal);
            }

            return ret;
        }

        /// <summary>
        /// The unicode flag is forwarded to tell the native side which text encoding to decrypt;
        /// decstring is only written on success.
        /// </summary>
        public bool DecriptTemplatePassStr(string stringtodec, Boolean unicode, ref string decstring)
        {
            LogCall("DecriptTemplatePassStr");
            IntPtr retVal = new IntPtr();

            bool ret = CRemoteSettingsDLL.Sett_DecTemplatePass(stringtodec, unicode, ref(retVal));
            if (ret)
            {
                decstring = Marshal.PtrToStringUni(retVal);
                CRemoteSettingsDLL.Sett_FreeMem(retVal);
            }

            return ret;
        }
    }
}
