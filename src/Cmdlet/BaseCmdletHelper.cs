/*
 * Wraps a remote settings connection (RASSession.m_RemoteSettings) so cmdlets can add, fetch,
 * list, update, unlock and remove objects, read and write per-site defaults, and import or export
 * settings. Every remote call moves an XmlDocument: objects come from RASObjFactory and are filled
 * from server XML with SerializeObject(true, ...), then turned back into XML with
 * SerializeObject(false, ...) before they are saved. Each public helper first checks that the
 * session exists, and every failure ends in ThrowTerminatingError. The update helpers chain fetch,
 * the overridable UpdateRASObjectEntries hook and save, and unlock the object if a locked fetch
 * was followed by an error. Separate helpers resolve host names to IP lists and translate account
 * names to SIDs, also reporting whether the account is a group or a user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Net;
using System.Xml;
using RASAdminEngine.Core.Interface;
using System.Security.Principal;
using System.DirectoryServices.AccountManagement; // adding reference to System.DirectoryServices.AccountManagement

namespace PSAdmin
{
    /// <summary>
    /// Derives from PSCmdlet so derived cmdlets can call these helpers directly, and so a helper
    /// instance can also be driven by hand through RunAsWorker with a parameter set and
    /// bound-parameter list injected from outside.
    /// </summary>
    public class BaseCmdletHelper : PSCmdlet, IInputModel
    {
        /// <summary>
        /// Names of the parameters the owning cmdlet bound. SetBoundParameters stores the caller's
        /// list reference rather than a copy, so later changes to that list show through
        /// GetBoundParameters.
        /// </summary>
        private List<string> m_BoundParameters = new List<string>();

        /// <summary>
        /// The parameter set of the RASCmdlet whose model (or worker) this helper is.
        /// </summary>
        public new string ParameterSetName { get; private set; }

        /// <summary>
        /// Because the property hides PSCmdlet.ParameterSetName with new, code typed as
        /// BaseCmdletHelper reads this injected value, while code typed as PSCmdlet or Cmdlet still
        /// reads the engine's value.
        /// </summary>
        public void SetParameterSetName(string parameterSetName) { ParameterSetName = parameterSetName; }

        public void SetBoundParameters(List<string> boundParameters) { m_BoundParameters = boundParameters; }

        public List<string> GetBoundParameters() { return m_BoundParameters; }

        /// <summary>
        /// Runs this helper's cmdlet logic for a process (see BaseProcess.Use).
        /// </summary>
        internal void RunAsWorker()
        {
            // Calls the three cmdlet lifecycle stages directly, in the same order the PowerShell
            // engine would, so that overrides in derived helpers run outside a normal pipeline.
            BeginProcessing();
            ProcessRecord();
            EndProcessing();
        }

        /// <summary>
        /// Hook for filling in a freshly created object before it is first saved. AddListObj
        /// ignores the return value, so returning false does not stop the add.
        /// </summary>
        protected virtual bool UpdateNewListObject(ref RASBaseObj baseObj)
        {
            return true;
        }

        /// <summary>
        /// The base throws, so any helper that calls UpdateRASObjByID or UpdateRASObjByName must
        /// override this. Otherwise the update ends in the catch block, which unlocks the object
        /// and reports the NotSupportedException as a terminating error.
        /// </summary>
        protected virtual void UpdateRASObjectEntries(ref RASBaseObj baseObj)
        {
            throw new NotSupportedException();
        }

        protected List<RASBaseObj> GetListOfRASObjs(RASObjects objTableID, XmlDocument xmlDocAllObjects, ref uint siteID, ref string error)
        {
            // Stays false for every item and is passed by ref, so any change SerializeObject makes
            // to it carries over to the next item.
            bool bLock = false;
            List<RASBaseObj> listOfRASObjs = new List<RASBaseObj>();
            // Expects an ItemList root whose children each hold an ID and a RootXML element. An
            // ItemList with no children returns an empty list. A document with no ItemList root
            // makes SelectSingleNode return null, so the ChildNodes access throws.
            XmlNodeList itemNodeList = xmlDocAllObjects.SelectSingleNode("ItemList").ChildNodes;
            for (int i = 0; i < itemNodeList.Count; i++)
            {
                // uint.Parse throws a FormatException or OverflowException on a non-numeric or
                // negative ID, which escapes as an ordinary exception and not as an ErrorRecord.
                uint objId = uint.Parse(itemNodeList[i].SelectSingleNode("ID").InnerText);
                XmlNode rootXml = itemNodeList[i].SelectSingleNode("RootXML");
                XmlDocument xmlDocObj = new XmlDocument();
                // Each item gets its own document whose root is the RootXML element, so the new
                // object is deserialized from its own subtree and not from the whole list.
                xmlDocObj.LoadXml(rootXml.OuterXml);
                RASBaseObj baseObj = RASObjFactory.GetNewObject(objTableID);
                if (!baseObj.SerializeObject(true, ref xmlDocObj, ref objId, ref siteID, ref bLock, ref error, false))
                    ThrowTerminatingError(new ErrorRecord(new System.Runtime.Serialization.SerializationException(error), "", ErrorCategory.InvalidResult, null));
                listOfRASObjs.Add(baseObj);
            }
            return listOfRASObjs;
        }

        /// <summary>
        /// Runs in this order: the server creates a template object, the template is deserialized,
        /// UpdateNewListObject adjusts it, it is serialized back and saved, and the stored object
        /// is fetched again by its new ID, unlocked.
        /// </summary>
        internal RASBaseObj AddListObj(RASObjects objTableID, uint objSiteId, string ObjName,
                                       RASAgentOSType agentOSType = RASAgentOSType.Win32, bool Install = false, string UserName = "", string Password = "", bool Restart = true)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }


            RASBaseObj baseObj = RASObjFactory.GetNewObject(objTableID);
            uint DBTableID = baseObj.GetDBTableID();
            string ObjectDesc = baseObj.GetObjectTableDesc();
            // Starts at zero and receives the new object's ID through the ref argument of
            // SaveNewListObject, and that ID is used for the final fetch.
            uint objId = 0;
            XmlDocument xmlDocObj = new XmlDocument();
            bool bLock = true;
            string error = "";
            // Create the new object
            RASSession.m_RemoteSettings.GetNewListObject((uint)objTableID, ObjName, ref objSiteId, ref xmlDocObj);
            // Deserialize the object
            if (!baseObj.SerializeObject(true, ref xmlDocObj, ref objId, ref objSiteId, ref bLock, ref error, false))
                ThrowTerminatingError(new ErrorRecord(new System.Runtime.Serialization.SerializationException(error), "", ErrorCategory.InvalidResult, null));

            // Changes made here reach the server only through the serialize step that follows,
            // because the save sends baseObj.GetXML() and not the template document.
            UpdateNewListObject(ref baseObj);
            // Serialize the object
            if (!baseObj.SerializeObject(false, ref xmlDocObj, ref objId, ref objSiteId, ref bLock, ref error, false))
                ThrowTerminatingError(new ErrorRecord(new System.Runtime.Serialization.SerializationException(error), "", ErrorCategory.InvalidResult, null));

            // Save
            if (!RASSession.m_RemoteSettings.SaveNewListObject(DBTableID, ObjName, baseObj.GetXML(), Install, Restart, UserName, Password, (uint)agentOSType, ref objSiteId, ref objId, ref error))
            {
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to Add " + ObjectDesc + " - " + error), "", ErrorCategory.InvalidResult, null));
            }
            WriteVerbose("Successfully added " + ObjectDesc + " with ID:" + objId);
            // Returns a fresh copy as stored by the server, not the local object, so values the
            // server assigned or normalized show up in the result.
            return GetListObjByID(objTableID, objId, false);
        }

        /// <summary>
        /// Unlike the other helpers, this one never builds an object from XML. The factory object
        /// is created only to obtain the table description for messages.
        /// </summary>
        internal void DelListObj(RASObjects objTableID, string ObjName, uint objId,
                                     RASAgentOSType agentOSType = RASAgentOSType.Win32, bool Uninstall = false, string UserName = "", string Password = "")
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            string ObjectDesc = RASObjFactory.GetNewObject(objTableID).GetObjectTableDesc();
            string error = "";
            if (RASSession.m_RemoteSettings.RemoveListObj((uint)objTableID, ObjName, objId, Uninstall, UserName, Password, (uint)agentOSType, ref error))
            {
                // A successful removal can still carry error text, for example when the server
                // adds a note alongside the removal. Such text is written as a warning and does
                // not stop the command.
                if (!string.IsNullOrEmpty(error))
                    WriteWarning(error);

                WriteVerbose("Successfully removed " + ObjectDesc + " - " + ObjName);
            }
            else
            {
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to remove " + ObjectDesc + " - " + error), "", ErrorCategory.InvalidResult, null));
            }

        }

        /// <summary>
        /// A failed call and a missing name are reported separately. A false return gives "Failed
        /// to retrieve", while a successful call that leaves objId at zero gives "was not found".
        /// siteId is passed by ref, so the server may change it before deserialization.
        /// </summary>
        internal RASBaseObj GetListObjByName(RASObjects objTableID, uint siteId, string ObjName, bool bLock)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            XmlDocument xmlDocObj = new XmlDocument();
            string error = "";
            uint objId = 0;
            RASBaseObj baseObj = RASObjFactory.GetNewObject(objTableID);
            if (!RASSession.m_RemoteSettings.GetListObjByName(baseObj.GetDBTableID(), ObjName, bLock, ref siteId, ref xmlDocObj, ref objId, ref error))
            {
                string ErrorMsg = "Failed to retrieve " + baseObj.GetObjectTableDesc() + " - " + ObjName;
                if (!String.IsNullOrEmpty(error))
                    ErrorMsg += ". Error: " + error;
                ThrowTerminatingError(new ErrorRecord(new Exception(ErrorMsg), "", ErrorCategory.InvalidResult, null));
            }

            // Zero is treated as "no object with that name", because the server call can succeed
            // without finding a match.
            if (objId == 0)
                ThrowTerminatingError(new ErrorRecord(new Exception(baseObj.GetObjectTableDesc() + " " + ObjName + " was not found"), "", ErrorCategory.InvalidResult, null));

            if (!baseObj.SerializeObject(true, ref xmlDocObj, ref objId, ref siteId, ref bLock, ref error, false))
                ThrowTerminatingError( new ErrorRecord(new System.Runtime.Serialization.SerializationException(error),"",ErrorCategory.InvalidResult,null) );

            WriteVerbose("Successfully retrieved " + baseObj.GetObjectTableDesc() + " - " + ObjName);

            return baseObj;
        }

        /// <summary>
        /// Not-found here is detected from an empty document rather than from a zero ID, and it
        /// uses the ObjectNotFound error category. The site ID comes from the server and is not
        /// supplied by the caller.
        /// </summary>
        public RASBaseObj GetListObjByID(RASObjects objTableID, uint objId, bool bLock)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            XmlDocument xmlDocObj = new XmlDocument();
            string error = "";
            uint SiteId = 0;
            RASBaseObj baseObj = RASObjFactory.GetNewObject(objTableID);
            if (!RASSession.m_RemoteSettings.GetListObjByID(baseObj.GetDBTableID(), objId, bLock, ref xmlDocObj, ref SiteId, ref error))
            {
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to retrieve " + baseObj.GetObjectTableDesc() + " - " + error), "", ErrorCategory.InvalidResult, null));
            }

            if (!xmlDocObj.HasChildNodes)
                ThrowTerminatingError(new ErrorRecord(new Exception(baseObj.GetObjectTableDesc() + " with ID " + objId + " was not found"), "", ErrorCategory.ObjectNotFound, null));

            if (!baseObj.SerializeObject(true, ref xmlDocObj, ref objId, ref SiteId, ref bLock, ref error, false))
             ThrowTerminatingError(new ErrorRecord(new System.Runtime.Serialization.SerializationException(error), "", ErrorCategory.InvalidResult, null));

            // Host can be absent when the helper runs through RunAsWorker and not as a cmdlet, so
            // the verbose message is written only when a host exists.
            if (Host != null)
                WriteVerbose("Successfully retrieved " + baseObj.GetObjectTableDesc() + "  ID: " + objId);

            return baseObj;
        }

        /// <summary>
        /// siteId is passed by ref to the server call, and whatever value it returns is then given
        /// to every item during deserialization.
        /// </summary>
        internal List<RASBaseObj> GetListOfListObj( RASObjects objTableID, uint siteId)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            XmlDocument xmlDocAllObjects = new XmlDocument();
            string error = "";
            if (!RASSession.m_RemoteSettings.GetListOfListObj((uint)objTableID, ref xmlDocAllObjects, ref siteId,ref error))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to retrieve list of " + RASObjFactory.GetNewObject(objTableID).GetObjectTableDesc() + " - " + error), "", ErrorCategory.InvalidResult, null));

            // Serialize XML to C# objects.
            List<RASBaseObj> baseObjList = GetListOfRASObjs(objTableID, xmlDocAllObjects, ref siteId, ref error);

            // The factory is called again here only to get the description text. For example,
            // three items give "Successfully retrieved 3 ... Objects".
            WriteVerbose("Successfully retrieved " + baseObjList.Count + " " + RASObjFactory.GetNewObject(objTableID).GetObjectTableDesc() + " Objects");

            return baseObjList;
        }

        internal void SetListObj( RASBaseObj baseObj, uint flags = 0  )
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            XmlDocument xmlDocObj = new XmlDocument();
            // Both start at zero and are passed by ref into SerializeObject, and whatever it
            // leaves in them becomes the ID and site sent with the update.
            uint objId=0;
            uint siteId=0;
            bool bDummy = false;
            string error = "";
            
            // Serialize C# object into xml
            if (!baseObj.SerializeObject(false, ref xmlDocObj,ref objId, ref siteId,ref bDummy,ref error,false))
             ThrowTerminatingError( new ErrorRecord(new System.Runtime.Serialization.SerializationException(error),"",ErrorCategory.InvalidResult,null) );

            // The name is read after serialization and sent alongside the XML, so a renamed object
            // is stored under its new name.
            string objName = baseObj.GetObjectName();

            // Update Object with XML
            if (!RASSession.m_RemoteSettings.SetListObj(baseObj.GetDBTableID(), objId, siteId, objName, flags, xmlDocObj,ref error))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to update " + baseObj.GetObjectTableDesc() + " - " + error), "", ErrorCategory.InvalidResult, null));
        }

        internal bool UnlockObj(RASBaseObj baseObj)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            string error = "";
            if (!RASSession.m_RemoteSettings.UnlockObjByID(baseObj.GetDBTableID(), baseObj.Id, ref error))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to unlock " + baseObj.GetObjectTableDesc() + " - " + error), "", ErrorCategory.InvalidOperation, null));

            // Always returns true when it returns at all, because a failed unlock throws instead
            // of returning false.
            return true;
        }

        /// <summary>
        /// Unlocks the whole table for the object's type, not a single row, using only the table
        /// ID.
        /// </summary>
        protected internal bool UnlockTable(RASBaseGenericObj baseObj)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            string error = "";
            if (!RASSession.m_RemoteSettings.UnlockTable(baseObj.GetDBTableID(), ref error))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to unlock " + baseObj.GetObjectTableDesc() + " - " + error), "", ErrorCategory.InvalidOperation, null));

            return true;
        }

        /// <summary>
        /// When no defaults object is passed in, RDSDefaultAgentSettings is used. That type's table
        /// ID decides which defaults are fetched, so callers wanting another type must pass their
        /// own instance. This serialize overload takes a site ID but no object ID.
        /// </summary>
        internal RASBaseGenericObj GetDefaultListObject( uint siteId, bool bLock = false, RASBaseGenericObj defObj = null)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            XmlDocument xmlDocObj = new XmlDocument();
            string error = "";
            RASBaseGenericObj baseObj = defObj ?? new RDSDefaultAgentSettings();
            if (!RASSession.m_RemoteSettings.GetDefaultListObj(baseObj.GetDBTableID(), bLock, ref xmlDocObj, ref siteId, ref error))
            {
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to retrieve defaults for " + baseObj.GetObjectTableDesc() + " - " + error), "", ErrorCategory.InvalidOperation, null));
            }

            if (!baseObj.SerializeObject(true, ref xmlDocObj, ref siteId, ref bLock, ref error))
                ThrowTerminatingError(new ErrorRecord(new System.Runtime.Serialization.SerializationException(error), "", ErrorCategory.InvalidResult, null));

            return baseObj;
        }

        /// <summary>
        /// Mirror of GetDefaultListObject. The object is serialized with false to produce XML, and
        /// that XML is written to the defaults table of the given site.
        /// </summary>
        internal void SetDefaultListObject(RASBaseGenericObj baseDefObj, uint siteId)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            XmlDocument xmlDocObj = new XmlDocument();
            bool bDummy = false;
            string error = "";
            // Serialize C# object into xml
            if (!baseDefObj.SerializeObject(false, ref xmlDocObj, ref siteId, ref bDummy, ref error))
                ThrowTerminatingError(new ErrorRecord(new System.Runtime.Serialization.SerializationException(error), "", ErrorCategory.InvalidResult, null));

            if (!RASSession.m_RemoteSettings.SetDefaultListObj(baseDefObj.GetDBTableID(), siteId, xmlDocObj, ref error))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to update " + baseDefObj.GetObjectTableDesc() + " - " + error), "", ErrorCategory.InvalidResult, null));
        }

        /// <summary>
        /// Fetches the object (locking it when bLock is true), applies UpdateRASObjectEntries and
        /// saves it with the given flags. Any exception along the way, including a terminating
        /// error raised inside the helpers, is caught and raised again as a single terminating
        /// error carrying the original exception.
        /// </summary>
        protected void UpdateRASObjByID(RASObjects objTableID, uint objId, bool bLock, uint flags = 0)
        {
            RASBaseObj baseObj = null;
            try
            {
               
                // Retrieve the object with the specified ID
                baseObj = GetListObjByID(objTableID, objId, bLock);

                if (baseObj != null)
                {
                    // Apply new values to the object entries
                    UpdateRASObjectEntries(ref baseObj);

                    // Save the object details
                    SetListObj(baseObj, flags);

                }
            }
            catch (System.Exception e)
            {
                // baseObj is still null if the fetch itself failed, so a failed locked fetch is
                // never followed by an unlock call. Only an error after a successful locked fetch
                // releases the lock.
                if (bLock && baseObj != null)
                {
                    UnlockObj(baseObj);
                }
                ThrowTerminatingError(new ErrorRecord(e, "", ErrorCategory.InvalidResult, null));
            }
        }


        /// <summary>
        /// Same flow as UpdateRASObjByID, but the object is looked up by name within the given
        /// site. A name that does not exist fails inside GetListObjByName before any lock could
        /// have been taken.
        /// </summary>
        protected void UpdateRASObjByName(RASObjects objTableID, uint siteId, string ObjName, bool bLock, uint flags = 0)
        {
            RASBaseObj baseObj = null;
            try
            {
                // Retrieve the object with the specified name
                baseObj = GetListObjByName(objTableID, siteId, ObjName, bLock);
                if (baseObj != null)
                {
                    // Apply new values to the object entries
                    UpdateRASObjectEntries(ref baseObj);

                    // Save the object details
                    SetListObj(baseObj, flags);
                }
            }
            catch (System.Exception e)
            {
                if (bLock && baseObj != null)
                {
                    UnlockObj(baseObj);
                }
                ThrowTerminatingError(new ErrorRecord(e, "", ErrorCategory.InvalidResult, null));
            }
        }

        /// <summary>
        /// Always passes site zero to the server import. Any failure text the server returns is
        /// appended to the message, and the error uses the ReadError category.
        /// </summary>
        internal void ImportSettings(string filePath)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            int siteID = 0;

            string error = string.Empty;

            if (!RASSession.m_RemoteSettings.Import(filePath, siteID, ref error))
            {
                string ErrorMsg = "Failed to import settings";
                if (!string.IsNullOrEmpty(error))
                    ErrorMsg += " - " + error;
                ThrowTerminatingError(new ErrorRecord(new Exception(ErrorMsg), "", ErrorCategory.ReadError, null));
            }
            WriteVerbose("Settings Imported Successfully from: " + filePath);
        }

        /// <summary>
        /// Like ImportSettings, this always passes site zero. A failure is reported with the
        /// WriteError category.
        /// </summary>
        internal void ExportSettings(string filePath)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            int siteID = 0;

            string error = string.Empty;

            if (!RASSession.m_RemoteSettings.Export(filePath, siteID, ref error))
            {
                string ErrorMsg = "Failed to export settings file";
                if (!string.IsNullOrEmpty(error))
                    ErrorMsg += " - " + error;
                ThrowTerminatingError(new ErrorRecord(new Exception(ErrorMsg), "", ErrorCategory.WriteError, null));
            }
            WriteVerbose("Settings Exported at " + filePath);
        }

        /// <summary>
        /// Joins the resolved addresses with semicolons. For example, a name resolving to two IPv4
        /// addresses and one IPv6 address gives two entries under Version4 and three under
        /// BothVersions. An unresolvable name gives an empty string.
        /// </summary>
        protected string resolveServerIPs(string Server, IPVersion ipVersion = IPVersion.Version4)
        {
            // Get entry for the specified Host
            List<string> IPs = new List<string>();
            resolveServerIPs(Server, ipVersion, ref IPs);
            return string.Join(";", IPs);
        }

        /// <summary>
        /// Appends to the caller's list and does not clear it first. If the list already has
        /// entries before the call, the DNS branch is skipped even when Server is not an address.
        /// </summary>
        protected void resolveServerIPs(string Server, IPVersion ipVersion , ref List<string> IPs)
        {
            // First see if it is an IP Address
            try
            {
                // A literal address is returned as-is in normalized form, with no DNS lookup and
                // no version filtering, so an IPv6 literal is kept even when Version4 is
                // requested.
                IPAddress ipAddr = IPAddress.Parse(Server);
                IPs.Add(ipAddr.ToString());
            }
            catch { }

            // Now try resolving 
            if (IPs.Count == 0)
            {
                // Any failure of the lookup, such as an unknown host, is swallowed, leaving the
                // list as it was.
                try
                {
                    // Get the list of IPs
                    IPAddress[] hostAddress = System.Net.Dns.GetHostEntry(Server).AddressList;
                    // for each IP
                    foreach (IPAddress IPVal in hostAddress)
                    {
                        // Addresses are kept in the order DNS returns them. Families other than
                        // IPv4 and IPv6 are dropped in every case.
                        switch (ipVersion)
                        {
                            case IPVersion.Version4:
                                if (IPVal.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                    IPs.Add(IPVal.ToString());
                                break;

                            case IPVersion.Version6:
                                if (IPVal.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                                    IPs.Add(IPVal.ToString());
                                break;

                            case IPVersion.BothVersions:
                                if (IPVal.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork || IPVal.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                                    IPs.Add(IPVal.ToString());
                                break;

                            default:
                                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Invalid IP version selected"), "", ErrorCategory.InvalidType, null));
                                break;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Resolves Name to a SID string, splits the account name the system maps back from that
        /// SID into its authority and name parts, and then asks the matching machine or domain
        /// directory whether a group with that name exists. Translate throws for an unknown
        /// account, and that exception is not caught here.
        /// </summary>
        protected bool TranslateAccount(string Name, ref string SIDStr, ref string NameOnly, ref string DomainMachineBuiltin, ref bool bUser)
        {
            // Translate the name to binary SID i.e. Windows internal representation of user and groups
            NTAccount account = new NTAccount(Name);
            IdentityReference ir = account.Translate(typeof(SecurityIdentifier));

            // Convert the SecurityIdentifier into a string
            SecurityIdentifier sid = (SecurityIdentifier)ir;
            SIDStr = sid.ToString();

            // Get the name and resource from binary translated to NT account
            string[] NTAcctTranslate = sid.Translate(typeof(NTAccount)).Value.Split('\\');

            // A mapped name without a backslash has no authority part, so the local machine name
            // is used in its place.
            if (NTAcctTranslate.Length==1)
                DomainMachineBuiltin = Environment.MachineName;
            else
                DomainMachineBuiltin = NTAcctTranslate[0];

            if (NTAcctTranslate.Length == 1)
                NameOnly = NTAcctTranslate[0];
            else
                NameOnly = NTAcctTranslate[1];

            // Now use the System.DirectoryServices.AccountManagement to figure out if the "group principal" exists. If it doesn't exist then we know that
            // we are looking at a User
            try
            {
                // Accounts with no authority, or whose authority is this machine or BUILTIN, are
                // looked up in the local machine store. All others are looked up in the named
                // domain. CompareTo is case-sensitive, so an authority spelled differently from
                // the machine name goes to the domain branch.
                PrincipalContext context;
                if ((NTAcctTranslate.Length == 1) || (NTAcctTranslate[0].CompareTo(Environment.MachineName)==0) ||(NTAcctTranslate[0].CompareTo("BUILTIN")==0))
                {
                    context = new PrincipalContext(ContextType.Machine, Environment.MachineName);
                }
                else
                {
                    context = new PrincipalContext(ContextType.Domain, NTAcctTranslate[0]);
                }
                using (context)
                {
                    using GroupPrincipal group = GroupPrincipal.FindByIdentity(context, IdentityType.Name, NameOnly);
                    // Anything not found as a group is reported as a user, so any other account
                    // that is not a group also ends up with bUser set to true.
                    if (group == null)
                        bUser = true;
                    else
                        bUser = false;
                }

            }
            catch (Exception) {
                // A directory failure returns false, but SIDStr, NameOnly and DomainMachineBuiltin
                // have already been set by then, and bUser is left unchanged.
                return false;
            }
            return true;

        }
    }
}
