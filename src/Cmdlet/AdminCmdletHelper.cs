using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Xml;
using System.Runtime.Serialization;
using System.Security.Principal;

namespace PSAdmin
{
    /// <summary>
    /// Provides a collection of Admin User and Admin Roles relevant CmdLet helper methods.
    /// </summary>
    public class AdminCmdletHelper : BaseCmdletHelper
    {
        /// <summary>
        /// Retrieves a list of administrative users or roles.
        /// </summary>
        /// <param name="objTableID">Specifies whether you are retrieving users or roles.</param>
        /// <returns></returns>
        internal List<RASBaseObj> GetListOfAdminObj(RASObjects objTableID)
        {
            // Every helper requires a connected session before contacting the server.
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            XmlDocument oXMLOut = new XmlDocument();
            string sErrorMessage = "";

            if (RASSession.m_RemoteSettings.GetListOfAdminObj(ref oXMLOut, ref sErrorMessage) == false)
                ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to retrieve list of " + RASObjFactory.GetNewObject(objTableID).GetObjectTableDesc() + " - " + sErrorMessage), "", ErrorCategory.InvalidResult, null));
            
            // siteId is required by the ref signature of GetListOfRASObjs. Its value is not used
            // here.
            uint siteId = 0;
            List<RASBaseObj> list = GetListOfRASObjs(objTableID, oXMLOut, ref siteId, ref sErrorMessage);
            WriteVerbose("Successfully retrieved " + list.Count + " " + RASObjFactory.GetNewObject(objTableID).GetObjectTableDesc() + " Objects");
            return list;
        }

        /// <summary>
        /// Retrieves a representation of an administrative role or user.
        /// </summary>
        /// <param name="objTableID">Specifies whether you are retrieving information about a user or a role.</param>
        /// <param name="objId">The unique identifier of the administrative role or user.</param>
        /// <param name="bLock">Indicates whether the method locks the administrative role or user.</param>
        /// <returns></returns>
        internal RASBaseObj GetAdminObjByID(RASObjects objTableID, uint objId, bool bLock)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            XmlDocument oXMLOut = new XmlDocument();
            string sErrorMessage = "";
            uint siteId = 0;
            RASBaseObj adminObj = RASObjFactory.GetNewObject(objTableID);

            // An empty SID makes this call look up by objId. GetAdminObjByName passes a SID
            // instead.
            if (RASSession.m_RemoteSettings.GetAdminObj("", bLock, ref objId, ref oXMLOut, ref sErrorMessage) == false)
                ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to retrieve " + adminObj.GetObjectTableDesc() + " - " + sErrorMessage), "", ErrorCategory.InvalidResult, null));

            // A successful call can still return an empty document. That is reported as not found
            // rather than as a failure.
            if (!oXMLOut.HasChildNodes)
                ThrowTerminatingError(new ErrorRecord(new System.Exception(adminObj.GetObjectTableDesc() + " with ID " + objId + " was not found"), "", ErrorCategory.ObjectNotFound, null));
            // Passing true loads the object from the returned XML. Passing false, as in
            // SetAdminObj, writes the object out.
            if (!adminObj.SerializeObject(true, ref oXMLOut, ref objId, ref siteId, ref bLock, ref sErrorMessage, false))
                ThrowTerminatingError(new ErrorRecord(new SerializationException(sErrorMessage), "", ErrorCategory.InvalidResult, null));

            WriteVerbose("Successfully retrieved " + adminObj.GetObjectTableDesc() + "  ID: " + objId);
            return adminObj;
        }

        /// <summary>
        /// Retrieves a representation of an administrative role or user given its name.
        /// </summary>
        /// <param name="objTableID">Specifies whether you are retrieving information about a user or a role.</param>
        /// <param name="name">The human-readable name of the administrative users of roles.</param>
        /// <param name="bLock">Indicates whether the method locks the administrative role or user.</param>
        /// <returns>A representation of an administrative role or user.</returns>
        internal RASBaseObj GetAdminObjByName(RASObjects objTableID, string name, bool bLock)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            string sid = "";
            try
            {
                // get the user account for supplied user name
                string nameOnly = "", domain = "";
                bool isUser = true;
                // retrieve a SID for the user
                RASAdminEngine.Core.ProcessEngine.GetService<RASAdminEngine.Core.Interface.IAccountManagement>().TranslateAccount(name, ref sid, ref nameOnly, ref domain, ref isUser);
            }
            catch (Exception e)
            {
                // Any exception from account translation becomes a terminating error, and the
                // server is never queried.
                ThrowTerminatingError(new ErrorRecord(e, "", ErrorCategory.InvalidResult, null));
            }
            XmlDocument oXMLOut = new XmlDocument();
            string sErrorMessage = "";
            uint siteId = 0;
            // Lookup here goes by SID, so Id starts at uint.MaxValue instead of a real ID.
            // GetAdminObj receives it by ref, and whatever value it leaves is what SerializeObject
            // gets below.
            uint Id = uint.MaxValue;
            RASBaseObj adminObj = RASObjFactory.GetNewObject(objTableID);

            if (RASSession.m_RemoteSettings.GetAdminObj(sid, bLock, ref Id, ref oXMLOut, ref sErrorMessage) == false)
                ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to retrieve " + adminObj.GetObjectTableDesc() + " - " + sErrorMessage), "", ErrorCategory.InvalidResult, null));

            if (!oXMLOut.HasChildNodes)
                ThrowTerminatingError(new ErrorRecord(new System.Exception(adminObj.GetObjectTableDesc() + " (" + name + ") was not found"), "", ErrorCategory.ObjectNotFound, null));
            if (!adminObj.SerializeObject(true, ref oXMLOut, ref Id, ref siteId, ref bLock, ref sErrorMessage, false))
                ThrowTerminatingError(new ErrorRecord(new SerializationException(sErrorMessage), "", ErrorCategory.InvalidResult, null));

            return adminObj;
        }
        
        /// <summary>
        /// Add an administrative role or user on the Distributing Connect Service.
        /// </summary>
        /// <param name="objTableID">Specifies whether you are adding a user or a role.</param>
        /// <param name="Name">The name of the administrative user or role collection.</param>
        protected RASBaseObj AddAdminObj(RASObjects objTableID, string Name)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            
            RASBaseObj oNew = RASObjFactory.GetNewObject(objTableID);
            string ObjectTypeStr = oNew.GetObjectTableDesc();
            uint ID = 0, siteId = 0;
            XmlDocument xtemplate = new XmlDocument();
            bool bLock = true;
            RASSession.m_RemoteSettings.GetNewAdminObj(Name, ref xtemplate);
            string sErrorMessage = "";
            // The template is loaded into the new object first, so its defaults are in place
            // before the type and cmdlet values are applied.
            if (!oNew.SerializeObject(true, ref xtemplate, ref ID, ref siteId, ref bLock, ref sErrorMessage, false))
                ThrowTerminatingError(new ErrorRecord(new SerializationException(sErrorMessage), "", ErrorCategory.InvalidResult, null));
            string nameOnly, domain, sid;
            nameOnly = domain = sid = "";
            bool isUser = true;

            // Besides the SID, translation reports whether the account is a user or a group. That
            // decides the AdminType stored with the new entry.
            if (!RASAdminEngine.Core.ProcessEngine.GetService<RASAdminEngine.Core.Interface.IAccountManagement>().TranslateAccount(Name, ref sid, ref nameOnly, ref domain, ref isUser))
                ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to translate account for " + Name), "", ErrorCategory.InvalidResult, null));

            AdminType newType = isUser ? AdminType.User : AdminType.Group;

            // The name is rebuilt from the translated parts, e.g. "user1" in domain "CORP" becomes
            // "user1@CORP". This rebuilt form, not the caller's text, is what SaveNewAdminObj
            // stores. An empty domain still leaves a trailing "@".
            Name = nameOnly + "@" + domain; //Reassemble Name to fully qualified name

            ((RASAdmin)oNew).Type = newType;

            // This runs after Type is set and before the object is serialized back, so anything it
            // changes is included in the saved XML.
            UpdateNewListObject(ref oNew);

            // Passing false writes the updated object back, after the type and cmdlet values have
            // been set.
            if (!oNew.SerializeObject(false, ref xtemplate, ref ID, ref siteId, ref bLock, ref sErrorMessage, false))
                ThrowTerminatingError(new ErrorRecord(new SerializationException(sErrorMessage), "", ErrorCategory.InvalidResult, null));

            if (!RASSession.m_RemoteSettings.SaveNewAdminObj(Name, oNew.GetXML(), sid, (uint)newType, ref ID, ref sErrorMessage))
                ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to Add " + ObjectTypeStr + " - " + sErrorMessage), "", ErrorCategory.InvalidResult, null));

            WriteVerbose("Successfully added " + ObjectTypeStr + " with ID:" + ID);

            // The entry is read back by the ID the save returned, without a lock, so the caller
            // sees the state as stored on the server.
            return GetAdminObjByID(objTableID, ID, false);
        }

        /// <summary>
        /// Removes an administrative user or role.
        /// </summary>
        /// <param name="adminObj">Specifies the role or user to remove.</param>
        /// <param name="forceDelete">Force deletion of user that has specifically defined permissions.</param>
        protected void DelAdminObj(RASAdmin adminObj, bool forceDelete)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
                        
            string sErrorMessage = "";
            // Removal can succeed and still return a message. That message is shown as a warning,
            // not an error.
            if (RASSession.m_RemoteSettings.RemoveAdminObj(adminObj.Id, forceDelete, ref sErrorMessage))
            {
                if (!string.IsNullOrEmpty(sErrorMessage))
                {
                    WriteWarning(sErrorMessage);
                }
                WriteVerbose("Successfully removed " + adminObj.GetObjectTableDesc() + " - " + adminObj.Name);
                return;
            }
            // This is reached only when the server reports that removal failed.
            ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to remove " + adminObj.GetObjectTableDesc() + " - " + sErrorMessage), "", ErrorCategory.InvalidResult, null));
        }

        /// <summary>
        /// Updates an administrative role or user.
        /// </summary>
        /// <param name="objTableID">Specifies whether you are updating a user or a role.</param>
        /// <param name="objId">The unique identifier of the user or role to update.</param>
        /// <param name="bLock">Indicates whether the method locks the administrative role or user.</param>
        /// <returns></returns>
        protected RASAdmin UpdateAdminObjByID(RASObjects objTableID, uint objId, bool bLock)
        {
            RASBaseObj adminObj = null;

            try
            {
                // retrieve user status
                adminObj = GetAdminObjByID(objTableID, objId, bLock);
                if (adminObj != null)
                {
                    // The fetched object is updated and then written back. If bLock is set, it
                    // stays locked during this step.
                    UpdateRASObjectEntries(ref adminObj);
                    SetAdminObj((RASAdmin) adminObj);
                }
            }
            catch (Exception e)
            {
                // Only objects that were locked and actually read are unlocked. If GetAdminObjByID
                // itself throws, adminObj is still null and there is nothing to release.
                if (bLock && adminObj != null) UnlockObj(adminObj);
                ThrowTerminatingError(new ErrorRecord(e, "", ErrorCategory.InvalidResult, null));
            }
            return (RASAdmin) adminObj;
        }

        /// <summary>
        /// Updates an administrative role or user.
        /// </summary>
        /// <param name="objTableID">Specifies whether you are updating a user or a role.</param>
        /// <param name="ObjName">The human-readable name of the user or role to update.</param>
        /// <param name="bLock">Indicates whether the method locks the administrative role or user.</param>
        /// <returns>A new representation of the updated administrative role or user.</returns>
        protected RASAdmin UpdateAdminObjByName(RASObjects objTableID, string ObjName, bool bLock)
        {
            RASBaseObj adminObj = null;
            
            try
            {
                // retrieve user status
                adminObj = GetAdminObjByName(objTableID, ObjName, bLock);
                if (adminObj != null)
                {
                    UpdateRASObjectEntries(ref adminObj);
                    SetAdminObj((RASAdmin) adminObj);
                }
            }
            catch (Exception e)
            {
                // Only objects that were locked and actually read are unlocked. If the lookup by
                // name throws, adminObj is still null and there is nothing to release.
                if (bLock && adminObj != null) UnlockObj(adminObj);
                ThrowTerminatingError(new ErrorRecord(e, "", ErrorCategory.InvalidResult, null));
            }

            return (RASAdmin) adminObj;
        }
        
        /// <summary>
        /// Sets the configuration of an administrative role or user to the values defined in the administrative role or user object.
        /// </summary>
        /// <param name="adminObj">The administrative role or user object to update.</param>
        internal void SetAdminObj(RASAdmin adminObj)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            XmlDocument oXMLInOut = new XmlDocument();
            // objId starts at 0. The ID sent to the server is whatever SerializeObject leaves in
            // it, not adminObj.Id.
            UInt32 objId = 0, siteId = 0;
            bool bLock = false;
            string sErrorMessage = "";

            // we are writing back the config
            if (adminObj.SerializeObject(false, ref oXMLInOut, ref objId, ref siteId, ref bLock, ref sErrorMessage, false) == false)
                ThrowTerminatingError(new ErrorRecord(new SerializationException(sErrorMessage), "", ErrorCategory.InvalidResult, null));

            // update the object configuration on the server
            if (RASSession.m_RemoteSettings.SetAdminObj(objId,adminObj.Name,adminObj.SID, (uint)adminObj.Type,adminObj.Enabled, oXMLInOut, ref sErrorMessage) == false)
                ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to update " + adminObj.GetObjectTableDesc() + " - " + sErrorMessage), "", ErrorCategory.InvalidResult, null));
        }
    }
}
