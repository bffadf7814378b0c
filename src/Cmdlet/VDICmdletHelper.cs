/*
 * Wraps the remote settings calls for VDI hosts, guests, persistent guests and templates in
 * cmdlet-level helpers. Each method first checks that RASSession.m_RemoteSettings is set, then
 * moves objects between XmlDocument form and typed objects with SerializeObject (true reads XML
 * into the object, false writes the object out). Any failed remote call or serialization is
 * reported through ThrowTerminatingError, with the returned error text added to the message.
 * GetVDIGuestList builds guests from the live VM list and then merges in the guests already
 * configured on hosts through ProcessVDIGuestList. The Add/Remove/Update ...ByID wrappers fetch a
 * host or template, act on it, and on failure unlock it if they were asked to lock it.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Xml;
using System.Runtime.Serialization;

namespace PSAdmin
{
    public class VDICmdletHelper : GenericCmdletHelper
    {
        /// <summary>
        /// Fetches the persistent guests of one site as XML and builds one VDIPersistentGuest per
        /// child of the ItemList root. Each item must carry an ID element parsable as uint and a
        /// RootXML element. Otherwise uint.Parse or the node access fails.
        /// </summary>
        internal List<VDIPersistentGuest> GetListOfVDIPersGuestObj(uint siteId)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "",
                    ErrorCategory.ConnectionError, null));
            }

            XmlDocument outXml = new XmlDocument();
            string strErrorOut = "";

            if (!RASSession.m_RemoteSettings.GetListOfPersGuests(siteId, ref outXml, ref strErrorOut))
            {
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to retrieve list of VDI Persistent Guest - " + strErrorOut), "",
                    ErrorCategory.NotSpecified, null));
            }
            bool bLock = false;
            List<VDIPersistentGuest> objsList = new List<VDIPersistentGuest>();

            // An ItemList root with no children yields an empty list, and the verbose line then
            // reports 0 objects.
            XmlNodeList itemList = outXml.SelectSingleNode("ItemList").ChildNodes;
            for (int i = 0; i < itemList.Count; ++i)
            {
                // Get Item Id
                uint itemId = uint.Parse(itemList[i].SelectSingleNode("ID").InnerText);

                XmlNode node = itemList[i].SelectSingleNode("RootXML");
                XmlDocument rootXml = new XmlDocument();
                // Each RootXML node is reloaded into its own XmlDocument so that SerializeObject
                // sees that item's subtree as a whole document.
                rootXml.LoadXml(node.OuterXml);

                VDIPersistentGuest obj = new VDIPersistentGuest();
                // bLock is shared across all items and is passed by ref, so a value written back
                // by one item's serialization is what the next item receives.
                if (!obj.SerializeObject(true, ref rootXml, ref itemId, ref siteId, ref bLock, ref strErrorOut))
                {
                    ThrowTerminatingError(new ErrorRecord(new SerializationException(strErrorOut), "", ErrorCategory.NotSpecified,
                        null));
                }

                objsList.Add(obj);
            }
            WriteVerbose("Successfully retrieved " + objsList.Count + " VDI Persistent Guest Objects");
            return objsList;
        }

        /// <summary>
        /// Removes one persistent guest, identified by host id, guest id and site, in a single
        /// remote call. There is no local lookup first, so any check that the guest exists is left
        /// to the remote side.
        /// </summary>
        internal void RemovePersGuestObjByID(uint hostId, string guestId, uint siteId)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "",
                    ErrorCategory.ConnectionError, null));
            }

            string strErrorOut = "";
            if (!RASSession.m_RemoteSettings.RemovePersGuestByID(hostId, guestId, siteId, ref strErrorOut))
            {
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to remove VDI Persistent Guest - " + strErrorOut), "",
                    ErrorCategory.NotSpecified, null));
            }

            WriteVerbose("Successfully removed VDI Persistent Guest - Guest ID: " + guestId);
        }

        /// <summary>
        /// Sends a power action to one guest and returns true once the remote call succeeds. A
        /// failure is not signalled by the return value but through a terminating error.
        /// </summary>
        protected bool VDIControlGuestAction(string Id, uint VDIHostId, uint siteId, VMPowerActions vmAction)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "",
                    ErrorCategory.ConnectionError, null));
            }
            
            string strErrorOut = "";
            // The VMPowerActions value is cast to its underlying number for the remote call. Its
            // name is still used in the error text, e.g. "Failed VM control action: <action> -
            // <error>".
            if (!RASSession.m_RemoteSettings.VDIControlGuest(Id, VDIHostId, siteId, (uint)vmAction, ref strErrorOut))
            {
                // The " - " suffix is added only when the remote side returned error text, so an
                // empty error gives just the action name.
                string sMsg = "Failed VM control action: " + vmAction.ToString();
                if (!string.IsNullOrEmpty(strErrorOut))
                {
                    sMsg += " - " + strErrorOut;
                }

                ThrowTerminatingError(new ErrorRecord(new Exception(sMsg), "", ErrorCategory.FromStdErr, null));
            }

            WriteVerbose("Successfully sent VM action");

            return true;
        }

        /// <summary>
        /// Asks the remote side for the VMs matching Id on the given host and site, then turns each
        /// child of the RootXML root into a VM through LoadVMdetails. A null Id is accepted and
        /// passed through unchanged.
        /// </summary>
        protected List<VM> GetVMList(string Id, uint VDIHostId, uint siteId)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "",
                    ErrorCategory.ConnectionError, null));
            }

            string strErrorOut = "";

            XmlDocument outXml = new XmlDocument();
            if (!RASSession.m_RemoteSettings.GetVMList(Id, VDIHostId, siteId, ref outXml, ref strErrorOut))
            {
                string sMsg = "Failed to load list of guests";
                if (!string.IsNullOrEmpty(strErrorOut))
                {
                    sMsg += " - " + strErrorOut;
                }

                ThrowTerminatingError(new ErrorRecord(new Exception(sMsg), "", ErrorCategory.FromStdErr, null));
            }

            List<VM> vmList = new List<VM>();

            XmlNodeList itemList = outXml.SelectSingleNode("RootXML").ChildNodes;
            for (int i = 0; i < itemList.Count; ++i)
            {
                VM vmObj = new VM();
                XmlNode itemNode = itemList[i];

                try
                {
                    // LoadVMdetails receives the node by ref. A SerializationException from it is
                    // turned into a terminating error, with " for VM" appended to its message.
                    vmObj.LoadVMdetails(ref itemNode);
                }
                catch (SerializationException se)
                {
                    ThrowTerminatingError(new ErrorRecord(new SessionStateException(se.Message + " for VM"), "",
                        ErrorCategory.NotSpecified, null));
                }

                vmList.Add(vmObj);
            }

            // Fake VDI guest VM for Agent integration testing
            if (Id != null && Id.StartsWith("fake_guest_agent_for_integration_testing"))
            {

                // An Id that begins with this prefix adds one fixed VM record to the list, in
                // addition to whatever the remote call returned. Its fixed agent version is
                // non-empty, so GetVDIGuestList and RemoveVDIGuestObj accept it as an
                // agent-bearing guest.
                VM vmObj = new VM();
                vmObj.SiteId = 1;
                vmObj.Id = Id;
                vmObj.VDIHostId = VDIHostId;
                vmObj.Name = "FAKE_VDI_GUEST";
                vmObj.AllVMState = 0;
                vmObj.PoolId = "1";
                vmObj.m_OSVersion = "Windows";
                vmObj.m_OSType = OSType.Windows;
                vmObj.m_RDPPort = 10123;
                vmObj.m_AgentVersion = "3";
                vmList.Add(vmObj);
            }

            // The verbose count is written only when Host is set.
            if (Host != null)
            {
                WriteVerbose("Successfully retrieved " + vmList.Count + " VMs");
            }
            return vmList;
        }
                
        /// <summary>
        /// Builds a VDIGuestDefaulSettings from the default-settings XML template on the remote
        /// side. Site id 0 and an unlocked flag are passed to the load.
        /// </summary>
        internal VDIGuestDefaulSettings GetNewDefGuestSettings()
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "",
                    ErrorCategory.ConnectionError, null));
            }

            VDIGuestDefaulSettings gsettingsObj = new VDIGuestDefaulSettings();

            // Get xml object in DB that describes the header/columns+default values
            XmlDocument outXml = new XmlDocument();
            if (!RASSession.m_RemoteSettings.GetNewDefVDIGuestSettingsObject(ref outXml))
            {
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to retrieve default VDI Guest settings."),
                    "", ErrorCategory.NotSpecified, null));
            }

            string strErrorOut = "";
            uint siteId = 0;
            bool bLock = false;

            if (!gsettingsObj.SerializeObject(true, ref outXml, ref siteId, ref bLock, ref strErrorOut))
            {
                ThrowTerminatingError(new ErrorRecord(new SerializationException(strErrorOut), "", ErrorCategory.NotSpecified,
                    null));
            }

            return gsettingsObj;
        }

        /// <summary>
        /// Loads a VDI host by id, optionally locking it, refreshes its entries and adds the guest
        /// to it. If no host is found it returns null without adding anything.
        /// </summary>
        protected RASBaseObj AddVDIGuestObjByID(uint objId, string guestId, bool bLock, bool Install = false, string UserName = "", string Password = "", uint flags = 0)
        {
            RASBaseObj baseObj = null;
            try
            {
                // Get object from DB
                baseObj = GetListObjByID(RASObjects.VDIHost, objId, bLock);
                if (baseObj != null)
                {
                    // Update regkey entries
                    UpdateRASObjectEntries(ref baseObj);

                    // Add VDI Guest
                    AddVDIGuestObj((VDIHost)baseObj, guestId, Install, UserName, Password, flags);
                }
            }
            catch (Exception Ex)
            {
                // On any exception a host that this call locked is unlocked before the error is
                // raised, so a failed add does not leave it locked.
                if (bLock && baseObj != null)
                {
                    UnlockObj(baseObj);
                }
                ThrowTerminatingError(new ErrorRecord(Ex, "", ErrorCategory.NotSpecified, null));
            }

            return baseObj;
        }

        /// <summary>
        /// Writes the whole host object to XML and sends it with the new guest's id to
        /// NewVDIGuestObj. The guest's computer name is taken from the host's guest list when
        /// present.
        /// </summary>
        protected void AddVDIGuestObj(VDIHost vdiHostObj, string guestId, bool Install = false, string UserName = "", string Password = "", uint flags = 0)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "",
                    ErrorCategory.ConnectionError, null));
            }

            // Convert to xml so it can be sent to the DB
            XmlDocument rootXml = new XmlDocument();

            uint itemId = 0;
            uint siteId = 0;
            bool bLock = false;
            string strErrorOut = "";

            // bLoad is false here, so the host object is written out to rootXml. itemId and siteId
            // start at 0 and are passed by ref to this call before they are used in the remote
            // call.
            if (!vdiHostObj.SerializeObject(false, ref rootXml, ref itemId, ref siteId, ref bLock, ref strErrorOut))
            {
                ThrowTerminatingError(new ErrorRecord(new SerializationException(strErrorOut), "", ErrorCategory.NotSpecified,
                    null));
            }

            // Host name
            string hostName = vdiHostObj.GetObjectName();

            string computerName = "";


            // Only the first guest with a matching id is considered. If it has no ComputerName, or
            // if no guest matches, an empty computer name is sent.
            foreach (VDIGuest guestObj in vdiHostObj.VDIGuests)
            {
                if (guestObj.Id.Equals(guestId))
                {
                    if (string.IsNullOrEmpty(guestObj.ComputerName))
                    {
                        break;
                    }
                    else
                    {
                        computerName = guestObj.ComputerName;
                        break;
                    }
                }
            }

            if (!RASSession.m_RemoteSettings.NewVDIGuestObj(itemId, siteId, 
                hostName, guestId, computerName, flags, 
                Install, UserName, Password, rootXml, ref strErrorOut))
            {
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to add VDI Guest - " +  strErrorOut),
                    "", ErrorCategory.NotSpecified, null));
            }
        }

        /// <summary>
        /// Same load, act and unlock-on-failure pattern as AddVDIGuestObjByID, but it removes the
        /// guest. It does not call UpdateRASObjectEntries before acting.
        /// </summary>
        protected RASBaseObj RemoveVDIGuestObjByID(uint objId, string guestId, bool bLock, bool Uninstall = false, string UserName = "", string Password = "", uint flags = 0)
        {
            RASBaseObj baseObj = null;
            try
            {
                // Get object from DB
                baseObj = GetListObjByID(RASObjects.VDIHost, objId, bLock);
                if (baseObj != null)
                {                    
                    // Remove VDI Guest
                    RemoveVDIGuestObj((VDIHost)baseObj, guestId, Uninstall, UserName, Password, flags);
                }
            }
            catch (Exception Ex)
            {
                if (bLock && baseObj != null)
                {
                    UnlockObj(baseObj);
                }
                ThrowTerminatingError(new ErrorRecord(Ex, "", ErrorCategory.NotSpecified, null));
            }

            return baseObj;
        }

        /// <summary>
        /// Removes a guest from the host's configured list, falling back to the live VM list to
        /// describe a guest that is not configured. It then sends the updated host XML together
        /// with the guest's computer name to RemoveVDIGuestObj.
        /// </summary>
        protected void RemoveVDIGuestObj(VDIHost vdiHostObj, string guestId, bool Uninstall = false, string UserName = "", string Password = "", uint flags = 0)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "",
                    ErrorCategory.ConnectionError, null));
            }

            VDIGuest guestObj = null;
            for (int i = 0; i < vdiHostObj.VDIGuests.Count; i++)
            {
                VDIGuest obj = vdiHostObj.VDIGuests[i];
                if (!string.IsNullOrEmpty(guestId))
                {
                    if (obj.Id.Equals(guestId))
                    {
                        guestObj = obj;
                        // Removing the entry from VDIGuests before serialization makes the host
                        // XML sent below leave out this guest. The loop breaks right after
                        // RemoveAt, so index shifting does not matter.
                        vdiHostObj.VDIGuests.RemoveAt(i);
                        break;
                    }
                }
            }

            // We should for still have definition since guest is created
            // from VM list that is gathered anyway.
            if (guestObj == null)
            {
                // The fallback is accepted only when exactly one VM comes back and it reports an
                // agent version. Zero or several matches leave guestObj null and lead to the
                // not-found error.
                List<VM> vmList = GetVMList(guestId, vdiHostObj.Id, vdiHostObj.SiteId);
                if (vmList != null && vmList.Count == 1 && !string.IsNullOrEmpty(vmList[0].m_AgentVersion))
                {
                    guestObj = new VDIGuest(vmList[0]);
                }
            }

            if (guestObj == null)
            {
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Specified VDI Guest was not found!"),
                    "", ErrorCategory.ObjectNotFound, null));
            }

            // Convert to xml so it can be sent to the DB
            XmlDocument rootXml = new XmlDocument();
            uint itemId = 0;
            uint siteId = 0;
            bool bLock = false;
            string strErrorOut = "";
            // The extra trailing false argument is passed only in this call, unlike the other host
            // serializations in this class.
            if (!vdiHostObj.SerializeObject(false, ref rootXml, ref itemId, ref siteId, ref bLock, ref strErrorOut, false))
            {
                ThrowTerminatingError(new ErrorRecord(new SerializationException(strErrorOut), "", ErrorCategory.NotSpecified,
                    null));
            }

            // Host name
            string hostName = vdiHostObj.GetObjectName();
            // bRemote is false only for guest ids with the test prefix. It is evaluated after
            // guestId has already been used above, so guestId is expected to be non-null here.
            bool bRemote = !guestId.StartsWith("fake_guest_agent_for_integration_testing");
            bool rc = RASSession.m_RemoteSettings.RemoveVDIGuestObj(itemId, siteId, hostName, guestId, guestObj.ComputerName, 
                                                            flags, Uninstall, UserName, Password, bRemote, rootXml, ref strErrorOut);
            // A successful call can still return text. It is shown as a warning rather than an
            // error, e.g. rc true with "agent unreachable" gives a warning and no terminating
            // error.
            if (rc && strErrorOut.Length > 0)
            {
                // Display warning
                WriteWarning(strErrorOut);
            }

            if (!rc)
            {
                ThrowTerminatingError(new ErrorRecord( new SerializationException(strErrorOut), "", ErrorCategory.NotSpecified,
                    null));
            }
        }

        /// <summary>
        /// Returns the agent-bearing guests seen in the VM list, merged with the guests configured
        /// on one host (when vdiHostId is given) or on every host of the site. Server-OS guests
        /// that are on are dropped unless the site's VDISettings enable server guests.
        /// </summary>
        public List<VDIGuest> GetVDIGuestList(string vdiGuestId, Nullable<uint> vdiHostId, uint siteId = 0)
        {
            // With no host id, uint.MaxValue is what GetVMList receives as the host id.
            uint hostId = uint.MaxValue;
            if (vdiHostId.HasValue)
            {
                hostId = vdiHostId.Value;
            }

            VDISettings vdiSettings = (VDISettings)GetGenObjSettings(typeof(VDISettings), siteId);

            // Get list of VMs
            List<VM> vmList = GetVMList(vdiGuestId, hostId, siteId);
                       
            List<RASBaseObj> vdiHostList = null;
            VDIHost vdiHostObj = null;
            // Exactly one of vdiHostList or vdiHostObj is filled, and that choice decides which
            // branch merges configured guests below.
            if (!vdiHostId.HasValue)
            {
                vdiHostList = GetListOfListObj(RASObjects.VDIHost, siteId);
            }
            else
            {
                vdiHostObj = (VDIHost)GetListObjByID(RASObjects.VDIHost, hostId, false);
            }


            List<VDIGuest> vdiGuestList = new List<VDIGuest>();
            foreach (VM vmObj in vmList)
            {
                VDIGuest vdiGuestObj = new VDIGuest(vmObj);

                // A VM is kept only if it has an agent version and is not a running non-client OS
                // while server guests are disabled. For example, a running server VM with agent
                // "3" is dropped when EnableServerGuests is false and kept when it is true.
                if((vdiGuestObj.State == VMState.On && !vdiGuestObj.m_ClientOS && !vdiSettings.EnableServerGuests) || string.IsNullOrEmpty(vdiGuestObj.AgentVersion))
                {
                    continue;
                }
                else if (!string.IsNullOrEmpty(vdiGuestObj.AgentVersion))
                {
                    vdiGuestList.Add(vdiGuestObj);   
                }
                
            }

            // Get list of already configured VDI Guests
            // Filter our list (compare existing with configured)
            if (vdiHostId.HasValue && vdiHostObj != null)
            {
                // A host id that resolves to no host object skips the merge, so only the
                // VM-derived guests are returned.
                ProcessVDIGuestList(vdiHostObj, vdiGuestId, vdiSettings.EnableServerGuests, ref vdiGuestList);
            }
            else if (vdiHostList != null)
            {
                // No VDI Host ID specified, check configured Guest on all hosts
                foreach (VDIHost host in vdiHostList)
                {
                    ProcessVDIGuestList(host, vdiGuestId, vdiSettings.EnableServerGuests, ref vdiGuestList);
                }
            }
            

            return vdiGuestList;
        }

        /// <summary>
        /// Merges one host's configured guests into guestsList. A guest already present by Id has
        /// its settings copied into the existing entry. A new one is stamped with the host's id and
        /// site and appended. The list is changed in place, so when it runs once per host, a guest
        /// configured on two hosts is added by the first and refreshed by the second.
        /// </summary>
        internal void ProcessVDIGuestList(VDIHost host, string guestId, bool EnableServerGuests,
                                          ref List<VDIGuest> guestsList)
        {
            bool bFound = true;

            // Look if there is existing VDI Guests configured			
            foreach (VDIGuest guestObj in host.VDIGuests)
            {
                // bFound is reset for each configured guest. A false value means "do not append",
                // either because the guest was filtered out or because it was merged into an
                // existing entry.
                bFound = true;

                // If 'guest ID' specified, skip all other guests
                if (!string.IsNullOrEmpty(guestId) && !guestObj.Id.Equals(guestId))
                {
                    bFound = false;
                }
                else if (guestObj.State == VMState.On && !guestObj.m_ClientOS && !EnableServerGuests)
                {
                    // VM state is on and OS type is server -> continue
                    bFound = false;
                }
                else
                {
                    // Check if this guest is already in the existing list
                    foreach (VDIGuest existingguestObj in guestsList)
                    {
                        // Ids are compared with ordinal Equals, so ids that differ only in letter
                        // case are treated as different guests.
                        if (existingguestObj.Id.Equals(guestObj.Id))
                        {
                            // Copy all current VDI Guest settings
                            existingguestObj.CopySettings(guestObj);
                            bFound = false;
                            break;
                        }
                    }

                    if (bFound)
                    {
                        // Add host ID
                        guestObj.VDIHostId = host.Id;
                        guestObj.SiteId = host.SiteId;

                        guestsList.Add(guestObj);
                    }

                }

            }

        }

        /// <summary>
        /// Creates a VDI template. It loads the remote default XML into a new object, lets
        /// UpdateNewListObject adjust it, writes it back to XML and saves it. The saved template is
        /// then re-read from the database by the id the save returned.
        /// </summary>
        protected RASBaseObj AddVDITemplateObj(string ObjName, uint hostId, uint objSiteId, string guestId)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "",
                    ErrorCategory.ConnectionError, null));
            }

            // Create new object
            RASBaseObj newObj = RASObjFactory.GetNewObject(RASObjects.VDITemplate);

            // Get ID of table
            uint tableId = newObj.GetDBTableID();

            // Get object desctiption
            string tableDesc = newObj.GetObjectTableDesc();

            // Assume there is no object ID, server will generate new one
            uint itemId = 0;

            // Set default Setting
            XmlDocument defXml = new XmlDocument();

            bool bLock = true;
            // objSiteId is passed by ref here and again to the load and save calls below, so any
            // value written back is carried into the later calls.
            RASSession.m_RemoteSettings.GetNewListObject((uint)RASObjects.VDITemplate, ObjName, ref objSiteId, ref defXml);
            string errorOutString = "";

            // The first call loads the defaults into newObj (bLoad true). The second, after
            // UpdateNewListObject, writes the adjusted object back into defXml (bLoad false).
            if (!newObj.SerializeObject(true, ref defXml, ref itemId, ref objSiteId, ref bLock, ref errorOutString))
            {
                ThrowTerminatingError(new ErrorRecord(new SerializationException(errorOutString), "", ErrorCategory.NotSpecified,
                    null));
            }

            // Knowing object type now, call UI counterpart
            UpdateNewListObject(ref newObj);

            if (!newObj.SerializeObject(false, ref defXml, ref itemId, ref objSiteId, ref bLock, ref errorOutString))
            {

                ThrowTerminatingError(new ErrorRecord(new SerializationException(errorOutString), "", ErrorCategory.NotSpecified,
                    null));
            }

            bool rc = false;
            // Guest ids with the test prefix are saved through the generic SaveNewListObject
            // instead of the template-specific call. In that path hostId and guestId are not sent.
            if(guestId.StartsWith("fake_guest_agent_for_integration_testing"))
            {
                rc = RASSession.m_RemoteSettings.SaveNewListObject(tableId, ObjName, newObj.GetXML(), false, false, "", "", 0, ref objSiteId, ref itemId, ref errorOutString);
            }
            else
            {
                rc = RASSession.m_RemoteSettings.SaveNewVDITemplateObject(ObjName, newObj.GetXML(), hostId, guestId, ref objSiteId, ref itemId, ref errorOutString);
            }

            if (!rc)
            {
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to Add " + tableDesc + " - " + errorOutString),
                    "", ErrorCategory.NotSpecified, null));
            }

            WriteVerbose("Successfully added " + tableDesc + " with ID:" + itemId);

            // itemId holds whatever value the save call wrote back through its ref parameter.
            return GetListObjByID(RASObjects.VDITemplate, itemId, false);
        }

        /// <summary>
        /// Deletes a template by name and id, optionally also deleting the guests created from it.
        /// The name "FAKE_VDI_TEMPLATE" is routed through the generic DelListObj and returns early.
        /// </summary>
        protected void DelVDITemplateObj(string ObjName, uint objId, bool bDeleteAllCreatedGuests)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "",
                    ErrorCategory.ConnectionError, null));
            }

            string tableDesc = RASObjFactory.GetNewObject(RASObjects.VDITemplate).GetObjectTableDesc();

            string strErrorOUt = "";

            if("FAKE_VDI_TEMPLATE".Equals(ObjName))
            {
                DelListObj(RASObjects.VDITemplate, ObjName, objId, RASAgentOSType.Win32, false, "", "");
                WriteVerbose("Successfully removed " + tableDesc + " - " + ObjName);
                return;
            }

            // On success any returned text is shown as a warning before the verbose message. On
            // failure the text becomes part of the terminating error.
            if(RASSession.m_RemoteSettings.RemoveVDITemplateObj(ObjName, objId, bDeleteAllCreatedGuests, ref strErrorOUt))
            {
                if(!string.IsNullOrEmpty(strErrorOUt))
                {
                    WriteWarning(strErrorOUt);
                }
                
                WriteVerbose("Successfully removed " + tableDesc + " - " + ObjName);
            }
            else
            {
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to remove " + tableDesc + " - " + strErrorOUt), "",
                    ErrorCategory.NotSpecified, null));
            }
        }

        /// <summary>
        /// Refreshes a template's entries and saves it through SetVDITemplateObj. A null template
        /// does nothing. On failure a template locked by the caller (bLock) is unlocked before the
        /// error is raised.
        /// </summary>
        protected void UpdateVDITemplateObj(RASBaseObj templateObj, bool bLock, uint flags = 0)
        {
            try
            {
                if (templateObj != null)
                {
                    // Update regkey entries
                    UpdateRASObjectEntries(ref templateObj);

                    // Add VDI Template
                    SetVDITemplateObj(templateObj, flags);
                }
            }
            catch (Exception Ex)
            {
                if (bLock && templateObj != null)
                {
                    UnlockObj(templateObj);
                }
                ThrowTerminatingError(new ErrorRecord(Ex, "", ErrorCategory.NotSpecified, null));
            }
        }

        /// <summary>
        /// Writes the template to XML and sends it to the remote SetVDITemplateObj along with its
        /// name and flags.
        /// </summary>
        protected void SetVDITemplateObj(RASBaseObj templateObj, uint flags = 0)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "",
                    ErrorCategory.ConnectionError, null));
            }

            string strErrorOut = "";

            // Convert to xml so it can be sent to the DB
            XmlDocument rootXml = new XmlDocument();
            uint objId = 0;
            uint siteId = 0;
            bool bLock = false;

            // objId and siteId start at 0 and are passed by ref to this serialization. The values
            // they hold afterwards identify the object in the remote update below.
            if (!templateObj.SerializeObject(false, ref rootXml, ref objId, ref siteId, ref bLock, ref strErrorOut))
            {
                ThrowTerminatingError(new ErrorRecord(new SerializationException(strErrorOut), "", ErrorCategory.NotSpecified,
                    null));
            }

            string sObjectName = templateObj.GetObjectName();
            if (!RASSession.m_RemoteSettings.SetVDITemplateObj(objId, siteId, sObjectName, flags, rootXml, ref strErrorOut))
            {
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to update " + templateObj.GetObjectTableDesc() + " - " + strErrorOut),
                    "", ErrorCategory.NotSpecified, null));
            }
        }

    }
}
