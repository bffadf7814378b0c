/*
 * Declares P/Invoke entry points into RemoteSettings.dll and adds no managed logic of its own.
 * Sett_Connect returns a ulong, and the connection-bound calls take that same type back as
 * hRemConn. A few calls take no handle at all: Sett_Init, the Sett_GetNew* builders,
 * Sett_ValidSSLFiles and the encode and decode helpers. Strings go in as UTF-16 through LPWStr,
 * and data and error texts come back as raw native addresses through ref IntPtr parameters.
 * Sett_FreeMem is the only release entry point declared here. Apart from the two void calls and
 * Sett_Connect, results are a bool that the marshaler reads from a 4-byte Win32 BOOL, where any
 * nonzero value becomes true.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace PSAdmin
{
    public partial class CRemoteSettingsDLL
    {
        /// <summary>
        /// Takes only a name string and no connection handle, so nothing in its signature depends
        /// on an earlier Sett_Connect.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_Init")]
        public static extern bool Sett_Init([MarshalAs(UnmanagedType.LPWStr)] string lpName);

        /// <summary>
        /// Takes no arguments and returns nothing, so the caller gets no status to check.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_Shutdown")]
        public static extern void Sett_Shutdown();

        /// <summary>
        /// This is the only import here with SetLastError = true, so Marshal.GetLastWin32Error is
        /// meaningful right after this call and not after the others. The returned ulong is the
        /// handle type every hRemConn parameter expects. dwSiteID and dwErr are ref, so values
        /// travel both ways and C# requires the caller to pass initialized variables.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_Connect", SetLastError = true)]
        public static extern ulong Sett_Connect([MarshalAs(UnmanagedType.LPWStr)] string username,
                                                [MarshalAs(UnmanagedType.LPWStr)] string password,
                                                [MarshalAs(UnmanagedType.LPWStr)] string server,
                                                ref UInt32 dwSiteID,
                                                ref UInt32 dwErr);

        /// <summary>
        /// Takes the ulong produced by Sett_Connect and returns a BOOL result.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_Disconnect")]
        public static extern bool Sett_Disconnect(ulong hRemConn);

        /// <summary>
        /// Besides the handle it has only an error out-pointer. A ref IntPtr is passed as a raw
        /// address with no string conversion, so any text it points to must be read on the managed
        /// side.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_ApplySettings")]
        public static extern bool Sett_ApplySettings(ulong hRemConn,
                                                    ref IntPtr szError);
                                                   

        /// <summary>
        /// Takes a raw native address and returns nothing. It is the only release call in this
        /// class for the IntPtr values the ref parameters hand back.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_FreeMem")]
        public static extern void Sett_FreeMem(IntPtr pData);

        /// <summary>
        /// Needs no connection handle. It takes a table id, a name and a site id and writes a
        /// native pointer into zsData.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetNewListObj")]
        public static extern bool Sett_GetNewListObj(UInt32 dwTableID,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string szName,
                                                    UInt32 dwSiteID,
                                                    ref IntPtr zsData);

        /// <summary>
        /// P/Invoke binds by position, so this order must match the native signature exactly. The
        /// order is: handle, table id, name, data, two BOOL flags, two credential strings, two
        /// UInt32 values, then dwID and szError as ref outputs. Each bool here crosses as a 4-byte
        /// BOOL, not a 1-byte value.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SaveNewListObj")]
        public static extern bool Sett_SaveNewListObj(ulong hRemConn,
                                                     UInt32 dwTableID,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string szName,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string szData,
                                                    bool Install,
                                                    bool Restart,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string username,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string password,
                                                     UInt32 agentOStype,
                                                     UInt32 siteID,
                                                    ref UInt32 dwID,
                                                    ref IntPtr szError);

        /// <summary>
        /// Identifies the object by both szName and dwID. Unlike the save call it has a single BOOL
        /// flag and no site id, and the credentials again cross as UTF-16 strings.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_RemoveListObj")]
        public static extern bool Sett_RemoveListObj(ulong hRemConn,
                                                     UInt32 dwTableID,
                                                   [MarshalAs(UnmanagedType.LPWStr)]string szName,
                                                     UInt32 dwID,
                                                    bool Uninstall,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string username,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string password,
                                                     UInt32 agentOStype,
                                                    ref IntPtr szError);

        /// <summary>
        /// Looks up by name within a table and site, with a bLock BOOL. The data pointer, a UInt32
        /// object id and an error pointer all come back through ref parameters.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetListObjByName")]
        public static extern bool Sett_GetListObjByName(ulong hRemConn,
                                                       UInt32 dwTableID,
                                                     [MarshalAs(UnmanagedType.LPWStr)] string szName,
                                                      bool bLock,
                                                      UInt32 dwSiteID,
                                                     ref IntPtr zsData,
                                                     ref UInt32 objID,
                                                     ref IntPtr szError);

        /// <summary>
        /// Mirrors the by-name lookup: the object id goes in and the site id comes out through ref
        /// siteID. The by-name call does the reverse, taking the site as input and returning the
        /// id.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetListObjByID")]
        public static extern bool Sett_GetListObjByID(ulong hRemConn,
                                                     UInt32 dwTableID,
                                                     UInt32 dwObjID,
                                                      bool bLock,
                                                     ref IntPtr zsData,
                                                     ref UInt32 siteID,
                                                     ref IntPtr szError);

        /// <summary>
        /// Returns everything for one table and site as a single native data pointer rather than a
        /// managed array.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetListOfListObj")]
        public static extern bool Sett_GetListOfListObj(ulong hRemConn,
                                                       UInt32 dwTableID,
                                                       UInt32 siteID,
                                                      ref IntPtr zsData,
                                                      ref IntPtr szError);

        /// <summary>
        /// Writes an object back by table id, object id and site id. dwFlags is passed through
        /// unchanged as a 32-bit value.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SetListObj")]
        public static extern bool Sett_SetListObj(ulong hRemConn,
                                                  UInt32 dwTableID,
                                                  UInt32 dwObjID,
                                                  UInt32 dwSiteID,
                                                [MarshalAs(UnmanagedType.LPWStr)]string szName,
                                                  UInt32 dwFlags,
                                                [MarshalAs(UnmanagedType.LPWStr)]string szData,
                                                 ref IntPtr szError);

        /// <summary>
        /// Takes the same table id and object id pair that Sett_GetListObjByID takes, plus an error
        /// pointer.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_UnlockObjByID")]
        public static extern bool Sett_UnlockObjByID(ulong hRemConn,
                                                     UInt32 dwTableID,
                                                     UInt32 dwObjID,
                                                    ref IntPtr szError);

        /// <summary>
        /// Like Sett_GetNewListObj it needs no handle, but it takes only a name, with no table or
        /// site id.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetNewAdminObj")]
        public static extern bool Sett_GetNewAdminObj([MarshalAs(UnmanagedType.LPWStr)] string szName,
                                                      ref IntPtr zsData);

        /// <summary>
        /// dwAdminType uses the C# alias uint, which is the same 32-bit type as UInt32, so it lines
        /// up with the UInt32 arguments around it. The new id returns through ref dwID.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SaveNewAdminObj")]
        public static extern bool Sett_SaveNewAdminObj(ulong hRemConn,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string szName,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string szData,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string szSID,
                                                       uint dwAdminType,
                                                      ref UInt32 dwID,
                                                      ref IntPtr szError);

        /// <summary>
        /// Takes only the handle and no table or site argument, so the list it returns is not
        /// narrowed by either.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetListOfAdminObj")]
        public static extern bool Sett_GetListOfAdminObj(ulong hRemConn,
                                                      ref IntPtr szData,
                                                      ref IntPtr szError);

         /// <summary>
         /// Looks an admin object up by its SID string rather than by numeric id. The id comes back
         /// through dwObjID together with the data pointer.
         /// </summary>
         [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetAdminObj")]
        public static extern bool Sett_GetAdminObj(ulong hRemConn,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string szSID,
                                                    bool bLock,
                                                   ref UInt32 dwObjID,
                                                   ref IntPtr zsData,
                                                   ref IntPtr szError);

         /// <summary>
         /// Removes by numeric id. bForceDelete is passed as a 4-byte BOOL, like every bool
         /// parameter in this class.
         /// </summary>
         [DllImport("RemoteSettings.dll", EntryPoint = "Sett_RemoveAdminObj")]
        public static extern bool Sett_RemoveAdminObj(ulong hRemConn,
                                                   UInt32 dwID,
                                                    bool bForceDelete,
                                                   ref IntPtr szError);

        /// <summary>
        /// Takes name, SID, type, an enabled BOOL and data together in one call, keyed by the
        /// numeric id.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SetAdminObj")]
        public static extern bool Sett_SetAdminObj(ulong hRemConn,
                                                  UInt32 dwID,
                                                 [MarshalAs(UnmanagedType.LPWStr)] string szName,
                                                 [MarshalAs(UnmanagedType.LPWStr)] string szSID,
                                                  UInt32 dwAdminType,
                                                  bool bEnabled,
                                                 [MarshalAs(UnmanagedType.LPWStr)] string szData,
                                                  ref IntPtr szError);

        /// <summary>
        /// Passes the recipients as one string rather than a list.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SendTestMail")]
        public static extern bool Sett_SendTestMail(ulong hRemConn,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string szRecipients,
                                                   ref IntPtr szError);

        /// <summary>
        /// Builds data for a new object without a connection handle, keyed by dwPubType, name and
        /// site id.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetNewPubObj")]
        public static extern bool Sett_GetNewPubObj(uint dwPubType,
                                                    [MarshalAs(UnmanagedType.LPWStr)] string szName,
                                                    UInt32 dwSitteID,
                                                    ref IntPtr szData);

        /// <summary>
        /// This is the widest call here: besides the input string it returns dwPrevious and dwID as
        /// ref UInt32. It also returns szDataOut as a second native pointer alongside szError, so
        /// one call can leave the caller with two native addresses to handle.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_CreatePubObj")]
        public static extern bool Sett_CreatePubObj(ulong hRemConn,
                                                    uint dwPubType,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string szName,
                                                    UInt32 dwParentID,
                                                    UInt32 dwIconID,
                                                    UInt32 dwHDIconID,
                                                    UInt32 dwSiteID,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string szDataIn,
                                                   ref  UInt32 dwPrevious,
                                                    ref UInt32 dwID,
                                                    ref IntPtr szDataOut,
                                                    ref  IntPtr szError);

        /// <summary>
        /// Removes by object id alone; unlike the read and update calls it takes no dwPubType or
        /// site id.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_RemovePubObj")]
        public static extern bool Sett_RemovePubObj(ulong hRemConn,
                                                    UInt32 dwObjID,
                                                   ref IntPtr szError);

        /// <summary>
        /// Reads one object by id, type and site, with a bLock BOOL, and returns its data pointer.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetPubObjByID")]
        public static extern bool Sett_GetPubObjByID(ulong hRemConn,
                                                     UInt32 dwObjID,
                                                     UInt32 dwPubType,
                                                     UInt32 dwSiteID,
                                                     bool bLock,
                                                   ref IntPtr szData,
                                                   ref IntPtr szError);

        /// <summary>
        /// Lists entries under dwParentID, narrowed further by name, type and site. Unlike
        /// Sett_GetListOfListObj it also carries a bLock flag.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetListOfPubObj")]
        public static extern bool Sett_GetListOfPubObj(ulong hRemConn,
                                                    UInt32 dwParentID,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string szPubName,
                                                    UInt32 dwPubType,
                                                    UInt32 dwSiteID,
                                                    bool bLock,
                                                  ref IntPtr szData,
                                                  ref IntPtr szError);

        /// <summary>
        /// Updates an existing object's type, name, icon ids and data by id. Unlike
        /// Sett_CreatePubObj it has no parent or site argument and no extra output besides szError.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SetPubObj")]
        public static extern bool Sett_SetPubObj(ulong hRemConn,
                                                     UInt32 dwObjID,
                                                    uint dwPubType,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string szPubName,
                                                    UInt32 dwIconID,
                                                    UInt32 dwHDIconID,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string szData,
                                               ref  IntPtr szError);

        /// <summary>
        /// Takes a file path and an icon index and returns two ids, dwIconID and dwHDIconID. These
        /// have the same types as the icon pair that Sett_CreatePubObj and Sett_SetPubObj accept.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_CreateIcon")]
        public static extern bool Sett_CreateIcon(ulong hRemConn,
                                                 [MarshalAs(UnmanagedType.LPWStr)] string szFilePath,
                                                  UInt32 dwIconIndex,
                                                  ref UInt32 dwIconID,
                                                  ref UInt32 dwHDIconID,
                                                 ref IntPtr szError);
        /// <summary>
        /// Returns the entries for one site as a single data pointer.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetListOfPersGuestObj")]
        public static extern bool Sett_GetListOfPersGuestObj(ulong hRemConn,
                                                            UInt32 dwSiteID,
                                                           ref IntPtr szData,
                                                           ref IntPtr szError);
        /// <summary>
        /// Identifies the entry by a numeric host id plus a string guest id within a site.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_RemovePersGuestObjByID")]
        public static extern bool Sett_RemovePersGuestObjByID(ulong hRemConn,
                                                            UInt32 dwHostID,
                                                          [MarshalAs(UnmanagedType.LPWStr)] string szGuestID,
                                                            UInt32 dwSiteID,
                                                           ref IntPtr szError);


        /// <summary>
        /// Works on a whole table id, whereas the object-level reads lock through their bLock flag.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_LockTable")]
        public static extern bool Sett_LockTable(ulong hRemConn,
                                                  UInt32 dwTableID,
                                                 ref IntPtr szError);

        /// <summary>
        /// Takes the same arguments as Sett_LockTable.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_UnlockTable")]
        public static extern bool Sett_UnlockTable(ulong hRemConn,
                                                  UInt32 dwTableID,
                                                 ref IntPtr szError);


        /// <summary>
        /// This is the only getter here that also returns a length, through nDataLen, next to the
        /// zsData pointer. The unit of that 32-bit count is decided on the native side.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetHALBSett")]
        public static extern bool Sett_GetHALBSett(ulong hRemConn,
                                                   UInt32 dwTableID,
                                                   UInt32 dwSiteID,
                                                   ref IntPtr zsData,
                                                   ref UInt32 nDataLen,
                                                  ref IntPtr szError);

        /// <summary>
        /// Takes the data back as a UTF-16 string, not as the pointer-and-length pair the getter
        /// returns.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SetHALBSett")]
        public static extern bool Sett_SetHALBSett(ulong hRemConn,
                                                  UInt32 dwTableID,
                                                  UInt32 dwSiteID,
                                                 [MarshalAs(UnmanagedType.LPWStr)] string zsData,
                                                 ref IntPtr szError);

        /// <summary>
        /// Has the same shape as Sett_GetGenTable: table, site, bLock, then data and error
        /// pointers.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetDefaultListObj")]
        public static extern bool Sett_GetDefaultListObj(ulong hRemConn,
                                                   UInt32 dwTableID,
                                                   UInt32 dwSiteID,
                                                   bool bLock,
                                                   ref IntPtr zsData,
                                                  ref IntPtr szError);

        /// <summary>
        /// Writes the value for a table and site as one string and returns only an error pointer.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SetDefaultListObj")]
        public static extern bool Sett_SetDefaultListObj(ulong hRemConn,
                                                   UInt32 dwTableID,
                                                   UInt32 dwSiteID,
                                                  [MarshalAs(UnmanagedType.LPWStr)] string zsData,
                                                  ref IntPtr szError);

        /// <summary>
        /// Reads one table for one site, with a bLock BOOL, as a single data pointer.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetGenTable")]
        public static extern bool Sett_GetGenTable(ulong hRemConn,
                                                   UInt32 dwTableID,
                                                   UInt32 dwSiteID,
                                                   bool bLock,
                                                   ref IntPtr zsData,
                                                   ref IntPtr szError);

        /// <summary>
        /// Unlike the other setters it hands back an extra native pointer, szOldData, in the same
        /// call that writes szNewData. A successful call can therefore produce two addresses for
        /// the caller besides the input.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SetGenTable")]
        public static extern bool Sett_SetGenTable(ulong hRemConn,
                                                   UInt32 dwTableID,
                                                   UInt32 dwSiteID,
                                              [MarshalAs(UnmanagedType.LPWStr)]string szNewData,
                                                  ref IntPtr szOldData,
                                                  ref IntPtr szError);

        /// <summary>
        /// Has no error pointer at all, so a failure shows only as a false BOOL.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_Init_HALB")]
        public static extern bool Sett_Init_HALB(ulong hRemConn,
                                                    uint dwSiteID,
                                                   [MarshalAs(UnmanagedType.LPWStr)]string szServer,
                                                   [MarshalAs(UnmanagedType.LPWStr)]string szPass);

        /// <summary>
        /// Takes file names, local paths and remote paths as three separate strings rather than
        /// arrays.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_UploadFiles")]
        public static extern bool Sett_UploadFiles(ulong hRemConn,
                                                    [MarshalAs(UnmanagedType.LPWStr)]string szFileNames,
                                                    [MarshalAs(UnmanagedType.LPWStr)]string szLocalPaths,
                                                    [MarshalAs(UnmanagedType.LPWStr)]string szRemotePaths,
                                                  ref IntPtr szError);

        /// <summary>
        /// Needs no connection handle. It takes two file paths and reports only through the BOOL
        /// and an error pointer.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_ValidSSLFiles")]
        public static extern bool Sett_ValidSSLFiles([MarshalAs(UnmanagedType.LPWStr)]string szCertificateFile,
                                                     [MarshalAs(UnmanagedType.LPWStr)]string szPrivateKeyFile,
                                                   ref IntPtr szError);

        /// <summary>
        /// The flag is a signed int, unlike the UInt32 values elsewhere, though both are 32 bits
        /// wide.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_Export")]
        public static extern bool Sett_Export(ulong hRemConn,
                                                [MarshalAs(UnmanagedType.LPWStr)] string smPath,
                                                int flag,
                                              ref IntPtr szError);

        /// <summary>
        /// Has the same signature as Sett_Export: handle, path, int flag and error pointer.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_Import")]
        public static extern bool Sett_Import(ulong hRemConn,
                                                [MarshalAs(UnmanagedType.LPWStr)] string smPath,
                                                int flag,
                                              ref IntPtr szError);

       
        /// <summary>
        /// Needs no handle. The encoded result comes back as a pointer plus a length in nDataLen,
        /// and both are ref, so the caller must initialize them.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_Enc")]
        public static extern bool Sett_Enc([MarshalAs(UnmanagedType.LPWStr)]string szDec,
                                                 ref IntPtr szEnc,
                                                 ref UInt32 nDataLen);


        /// <summary>
        /// Unlike Sett_Enc it returns no length, only the output pointer.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_Dec")]
        public static extern bool Sett_Dec([MarshalAs(UnmanagedType.LPWStr)]string szEnc,
                                                 ref IntPtr szDec);

         /// <summary>
         /// Returns its outcome through zsResult and has no separate error pointer. bActivate is a
         /// 4-byte BOOL passed after the three strings.
         /// </summary>
         [DllImport("RemoteSettings.dll", EntryPoint = "Sett_ActivateLicense")]
         public static extern bool Sett_ActivateLicense(ulong hRemConn,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string szEmail,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string szPassword,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string szLicenseKey,
                                                      bool bActivate,
                                                    ref IntPtr zsResult);

        /// <summary>
        /// Narrows the result by a string VM id, a numeric host id and a site id.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetVMList")]
        public static extern bool Sett_GetVMList(ulong hRemConn,
                                                   [MarshalAs(UnmanagedType.LPWStr)] string szVMID,
                                                    UInt32 dwVDIHostID,
                                                    UInt32 dwSiteID,
                                                   ref IntPtr szData,
                                                   ref IntPtr szError);

        /// <summary>
        /// dwVMAction is a plain uint with no enum on this side, so its meaning is defined by the
        /// native code.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_VDIControlGuest")]
        public static extern bool Sett_VDIControlGuest(ulong hRemConn,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string szVMID,
                                                       uint dwVDIHostID,
                                                       uint dwSiteID,
                                                       uint dwVMAction,
                                                      ref IntPtr szError);

        /// <summary>
        /// Takes no inputs, only the output pointer.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_GetNewDefGuestSettObj")]
        public static extern bool Sett_GetNewDefGuestSettObj(ref IntPtr zsData);

        /// <summary>
        /// Takes twelve parameters in a fixed order. The host, guest and computer strings sit
        /// between the numeric ids and dwFlags, and the credentials are passed as UTF-16 strings.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_NewVDIGuestObj")]
        public static extern bool Sett_NewVDIGuestObj(ulong hRemConn,
                                                        uint dwHostID,
                                                        uint dwSiteID,
                                                       [MarshalAs(UnmanagedType.LPWStr)] string szHostName,
                                                       [MarshalAs(UnmanagedType.LPWStr)] string szGuestID,
                                                       [MarshalAs(UnmanagedType.LPWStr)] string szComputerName,
                                                        uint dwFlags,
                                                       [MarshalAs(UnmanagedType.LPWStr)] string szData,
                                                        bool bInstall,
                                                       [MarshalAs(UnmanagedType.LPWStr)] string szUsername,
                                                       [MarshalAs(UnmanagedType.LPWStr)] string szPassword,
                                                      ref IntPtr szError);

        /// <summary>
        /// Takes the same leading eleven parameters as Sett_NewVDIGuestObj, then bClearAgentVersion
        /// before szError.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_RemoveVDIGuestObj")]
        public static extern bool Sett_RemoveVDIGuestObj(ulong hRemConn,
                                                      uint dwHostID,
                                                      uint dwSiteID,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string szHostName,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string szGuestID,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string szComputerName,
                                                      uint dwFlags,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string szData,
                                                      bool bInstall,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string szUsername,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string szPassword,
                                                      bool bClearAgentVersion,
                                                    ref IntPtr szError);

        /// <summary>
        /// Returns the new id through ref uint dwID, which is the same 32-bit type as UInt32.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SaveNewVDITemplateObj")]
        public static extern bool Sett_SaveNewVDITemplateObj(ulong hRemConn,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string szName,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string szData,
                                                        uint dwHostID,
                                                        uint dwSiteID,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string szGuestID,
                                                      ref uint dwID,
                                                      ref IntPtr szError);

        /// <summary>
        /// Identifies the template by both name and id. bDeleteAllCreatedGuests is one more 4-byte
        /// BOOL.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_RemoveVDITemplateObj")]
        public static extern bool Sett_RemoveVDITemplateObj(ulong hRemConn,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string szName,
                                                        uint dwID,
                                                        bool bDeleteAllCreatedGuests,
                                                      ref IntPtr szError);

        /// <summary>
        /// Has the same layout as Sett_SetListObj without the table id: object id, site id, name,
        /// flags, data and error pointer.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_SetVDITemplateObj")]
        public static extern bool Sett_SetVDITemplateObj(ulong hRemConn,
                                              uint dwObjID,
                                              uint dwSiteID,
                                             [MarshalAs(UnmanagedType.LPWStr)] string szName,
                                              uint dwFlags,
                                             [MarshalAs(UnmanagedType.LPWStr)] string szData,
                                              ref IntPtr szError);

        /// <summary>
        /// Has the same shape as Sett_Enc: input string, output pointer and output length.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_EncTemplatePass")]
        public static extern bool Sett_EncTemplatePass([MarshalAs(UnmanagedType.LPWStr)] string szDec,
                                                        ref IntPtr szEnc,
                                                        ref uint nDataLen);
        /// <summary>
        /// Differs from Sett_Dec by an extra bUnicode BOOL between the input string and the output
        /// pointer.
        /// </summary>
        [DllImport("RemoteSettings.dll", EntryPoint = "Sett_DecTemplatePass")]
        public static extern bool Sett_DecTemplatePass([MarshalAs(UnmanagedType.LPWStr)] string szEnc,
                                                          bool bUnicode,
                                                        ref IntPtr szDec);
   }

    
}
