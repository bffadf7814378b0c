using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Xml;
using System.Runtime.Serialization;

namespace PSAdmin
{
    /// <summary>
    /// Provides a collection of Published items relevant CmdLet helper methods.
    /// </summary>
    public class PubCmdletHelper : GenericCmdletHelper
    {
        public const uint PubAnyFolder = uint.MaxValue;

        #region Virtual Functions

        /// <summary>
        /// Allows derived Cmdlet to register its own default values and to configure specific parameters.
        /// </summary>
        /// <param name="pubObj">A new representation of the published item.</param>
        /// <returns>True if the operation completed successfully.</returns>
        virtual protected bool UpdateNewPubItem(ref PubItem pubObj) { return true; }

        #endregion
        #region Protected Functions

        /// <summary>
        /// Creates a new published item.
        /// </summary>
        /// <param name="objType">Specifies whether to add an application, a file share, a terminal session, or a desktop session.</param>
        /// <param name="Name">The name of the published item.</param>
        /// <param name="Parent">The ID of the folder to contain the new published item.</param>
        /// <param name="Previous">The ID of the published item to which to prepend this published item.</param>
        /// <param name="SiteId">The ID of the site to which to add the published item.</param>
        /// <returns>A new representation of the published item.</returns>
        protected RASBaseObj AddPubObj(RASPubObjects objType, string Name, uint Parent, uint Previous, uint SiteId)
        {
            // ThrowTerminatingError stops the cmdlet. Every later use of m_RemoteSettings in this
            // class depends on this check having passed.
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            // The factory chooses the concrete PubItem class. Its Type then selects which default
            // template the server returns.
            PubItem newObj = RASObjFactory.GetNewPubObject(objType);

            // we use this to retrieve the default template of the object
            XmlDocument xtemplate = new System.Xml.XmlDocument();
            // defaults
            if (RASSession.m_RemoteSettings.GetNewPubObj((uint) newObj.Type, Name, SiteId, ref xtemplate) == false)
                ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to Create new  " + newObj.GetObjectTableDesc()), "", ErrorCategory.InvalidResult, null));
            
            uint Id = 0;
            string sErrorMessage = "";
            bool bLock = false;

            // The first read pulls the server's default template into newObj, so that the hook and
            // the caller start from server defaults rather than from field initialisers.
            if (!newObj.SerializeObject(true, ref xtemplate, ref Id, ref SiteId, ref bLock, ref sErrorMessage, true))
                ThrowTerminatingError(new ErrorRecord(new SerializationException(sErrorMessage), "", ErrorCategory.InvalidResult, null));

            // Parent and Previous are set only after the defaults are loaded, so the template
            // cannot overwrite them.
            newObj.ParentId = Parent;
            newObj.PreviousId = Previous;

            // The hook runs after the defaults and the parent/previous IDs are in place, so a
            // derived cmdlet's values win over the template.
            UpdateNewPubItem(ref newObj);
            
            // Writing the object back into xtemplate is what carries the hook's changes into the
            // XML sent to CreatePubObj. Skipping this step would create the item with plain
            // defaults.
            if (!newObj.SerializeObject(false, ref xtemplate, ref Id, ref SiteId, ref bLock, ref sErrorMessage, true))
                ThrowTerminatingError(new ErrorRecord(new SerializationException(sErrorMessage), "", ErrorCategory.InvalidResult, null));

            // Id is cleared so that CreatePubObj fills it with the newly assigned ID. The final
            // read and the verbose message then use that value.
            Id = 0;

            // done with the template we will need this to do the actual add
            XmlDocument newXMLOut = new XmlDocument();
            
            // Create the new published item
            if (RASSession.m_RemoteSettings.CreatePubObj((uint) newObj.Type, Name, Parent, newObj.IconId, newObj.HDIconId, SiteId, xtemplate, ref Previous, ref Id, ref newXMLOut, ref sErrorMessage) == false)
                ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to Create  " + newObj.GetObjectTableDesc() + " - " + sErrorMessage), "", ErrorCategory.InvalidResult, null));
            
            // serialize the object zero Id should be initialized by now
            if (!newObj.SerializeObject(true, ref newXMLOut, ref Id, ref SiteId, ref bLock, ref sErrorMessage, true))
                ThrowTerminatingError(new ErrorRecord(new SerializationException(sErrorMessage), "", ErrorCategory.InvalidResult, null));

            // This reports the ID that CreatePubObj assigned, not the 0 it was reset to.
            WriteVerbose("Successfully added " + newObj.GetObjectTableDesc() + " with ID:" + Id);

            return newObj;
        }

        /// <summary>
        /// Remove a published item.
        /// </summary>
        /// <param name="pubObj">The published item to remove.</param>
        protected void DelPubObj(PubItem pubObj)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            string sErrorMessage = "";
            // Removal is keyed by Id alone. The name and description are used only in messages.
            if (RASSession.m_RemoteSettings.RemovePubObj(pubObj.Id, ref sErrorMessage))
            {
                WriteVerbose("Successfully removed " + pubObj.GetObjectTableDesc() + " : " + pubObj.Name);
                return;
            }
            ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to remove " + pubObj.GetObjectTableDesc() + " : " + pubObj.Name + " - " + sErrorMessage), "", ErrorCategory.InvalidResult, null));
        }

        /// <summary>
        /// Retrieves a representation of a published item.
        /// </summary>
        /// <param name="Id">The unique identifier of the published item.</param>
        /// <param name="objType">Specifies whether the object is an application, a file share, a terminal session, or a desktop session.</param>
        /// <param name="SiteId">The ID of the site that contains the published item.</param>
        /// <param name="bLock">Indicates whether the method locks the published item.</param>
        /// <returns>A representation of a published item.</returns>
        protected PubItem GetPubObjByID(uint Id, RASPubObjects objType, uint SiteId, bool bLock = false)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            XmlDocument XMLOut = new System.Xml.XmlDocument();
            string sErrorMessage = "";
            PubItem pubObj = null;

            try
            {
                if (RASSession.m_RemoteSettings.GetPubObjByID(Id, objType, SiteId, bLock, ref XMLOut, ref sErrorMessage) == false)
                    ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to retrieve published item  with Id:" + Id + " - " + sErrorMessage), "", ErrorCategory.InvalidResult, null));


                // The concrete class follows the Type node that the server returned, not the
                // objType argument. A missing RootXML or Type node, or a non-numeric Type, throws
                // here and is handled by the catch below.
                pubObj = RASObjFactory.GetNewPubObject((RASPubObjects)UInt32.Parse(XMLOut.SelectSingleNode("RootXML").SelectSingleNode("Type").InnerText));

                // Id, SiteId and bLock are passed by reference and may be updated from the
                // returned XML.
                if (!pubObj.SerializeObject(true, ref XMLOut, ref Id, ref SiteId, ref bLock, ref sErrorMessage, true))
                    ThrowTerminatingError(new ErrorRecord(new SerializationException(sErrorMessage), "", ErrorCategory.InvalidResult, null));
                
                WriteVerbose("Successfully retrieved published Item Id:" + Id);
                return pubObj;
            }
            catch (Exception e)
            {
                // A lock requested by bLock is released when the object was built but a later step
                // failed, so a failed read does not leave the item locked. If the failure happened
                // before the factory call, pubObj is null and nothing can be unlocked.
                if(bLock && pubObj != null) UnlockObj(pubObj);
                ThrowTerminatingError(new ErrorRecord(e, "", ErrorCategory.InvalidResult, null));
                // This return is not reached when ThrowTerminatingError throws, but the compiler
                // requires every path to return a value.
                return null;
            }
        }

        /// <summary>
        /// Retrieves a list of the requested published items.
        /// </summary>
        /// <param name="parentId">The unique identifier of the published item by which to filter the results.</param>
        /// <param name="name">The human-readable name of the published item by which to filter the results.</param>
        /// <param name="pubType">Specifies the type of published item by which to filter the results.</param>
        /// <param name="SiteId">The ID of the site to which the published items belong.</param>
        /// <param name="bLock">Indicates whether the method locks the published items.</param>
        /// <returns>
        /// A list of representations of published items.
        /// </returns>
        protected List<PubItem> GetListOfPubObj(uint parentId, string name, RASPubObjects pubType, uint SiteId, bool bLock)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            XmlDocument XMLOut = new System.Xml.XmlDocument();
            string sErrorMessage = "";
            if (RASSession.m_RemoteSettings.GetListOfPubObj(parentId, name, pubType, SiteId, bLock, ref XMLOut, ref sErrorMessage) == false)
                ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to retrieve list of published items  - " + sErrorMessage), "", ErrorCategory.InvalidResult, null));
            List<PubItem> list = new List<PubItem>();
            // If the response has no RootXML element, rxml is null and the loop condition throws.
            XmlNode rxml = XMLOut.SelectSingleNode("RootXML");
            // The numbering of PubObj children starts at 1, not 0.
            int idx = 1;
            string keyStr;
           
            // The server names its children PubObj0001, PubObj0002 and so on, because the "0000"
            // format pads idx to at least four digits. An index above 9999 prints as five digits,
            // for example PubObj10000. The loop stops at the first missing index, so any gap in
            // the numbering ends the list.
            while ((rxml.SelectSingleNode(keyStr = "PubObj" + idx.ToString("0000"))) != null)
            {
                XmlNode current = rxml.SelectSingleNode(keyStr);
                uint lObjType = UInt32.Parse(current.SelectSingleNode("Type").InnerText);
                // The item's own ID node feeds SerializeObject, so each object gets its own Id and
                // not a shared one.
                uint Id = UInt32.Parse(current.SelectSingleNode("ID").InnerText);
                // A pubType of 0 keeps every type. Any other value keeps only items whose Type
                // node equals it.
                if (((uint)pubType == 0) || (((uint)pubType != 0) && ((uint)pubType == lObjType)))
                {
                    // this xml contains a Type and and ID child nodes
                    XmlDocument xml = new System.Xml.XmlDocument();
                    // The child's inner XML is wrapped in a RootXML element so that
                    // SerializeObject sees the same shape as the single-item response handled in
                    // GetPubObjByID. Without the wrapper, the Type and ID child nodes would sit at
                    // the document root.
                    xml.LoadXml("<RootXML>" + current.InnerXml + "</RootXML>");
                    PubItem obj = RASObjFactory.GetNewPubObject((RASPubObjects)lObjType);
                    // serialize the individual published items and add them to the list
                    if (!obj.SerializeObject(true, ref xml, ref Id, ref SiteId, ref bLock, ref sErrorMessage, true))
                        ThrowTerminatingError(new ErrorRecord(new SerializationException(sErrorMessage), "", ErrorCategory.InvalidResult, null));
                    list.Add(obj);
                }
                idx++;
            }

            WriteVerbose("Successfully retrieved " + list.Count + " Published Items Objects");

            return list;
        }

        /// <summary>
        /// Set the configuration of a published item to that defined in the published item object.
        /// </summary>
        /// <param name="pubObj">The published item object to update.</param>
        protected void SetPubObj(PubItem pubObj)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            XmlDocument XMLInOut = new System.Xml.XmlDocument();
            // Id and SiteId start at 0. The Id passed to SetPubObj is whatever the serialize call
            // leaves in it.
            uint Id = 0, SiteId = 0;
            bool bLock = false;
            string sErrorMessage = "";

            if (pubObj.SerializeObject(false, ref XMLInOut, ref Id, ref SiteId, ref bLock, ref sErrorMessage, true) == false)
                ThrowTerminatingError(new ErrorRecord(new SerializationException(sErrorMessage), "", ErrorCategory.InvalidResult, null));
            
            if (RASSession.m_RemoteSettings.SetPubObj(Id, (uint) pubObj.Type, pubObj.Name, pubObj.IconId, pubObj.HDIconId, XMLInOut, ref sErrorMessage) == false)
                ThrowTerminatingError(new ErrorRecord(new System.Exception("Failed to update " + pubObj.GetObjectTableDesc() + ":" + pubObj.Name + " - " + sErrorMessage), "", ErrorCategory.InvalidResult, null));
        }
        
        /// <summary>
        /// Create the new icon of that the path points to.
        /// </summary>
        /// <param name="szFilePath">The path to the executable file that contains the icon.</param>
        /// <param name="dwIconIndex">The index of the icon.</param>
        /// <param name="dwIconID">The unique identifier of the icon file on the Distributing Connect Service.</param>
        /// <param name="dwHDIconID">The unique identifier of the icon file on the server.</param>
        /// <returns>True if the operation completed successfully.</returns>
        protected bool CreateIcon(string szFilePath, uint dwIconIndex, ref uint dwIconID, ref uint dwHDIconID, bool failOnError = true)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            string sErrorMessage = "";
            if (RASSession.m_RemoteSettings.CreateIcon(szFilePath, dwIconIndex, ref dwIconID, ref dwHDIconID, ref sErrorMessage) == false)
            {
                // When failOnError is false, the failure is reported only through the return
                // value, so the caller can go on without an icon.
                if (failOnError)
                {
                    ThrowTerminatingError(new ErrorRecord(new System.InvalidOperationException("Failed to set icon " + szFilePath + " - " + sErrorMessage), "", ErrorCategory.InvalidOperation, null));
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Translate the client size to the respective width and height values.
        /// </summary>
        /// <param name="size">The desktop size.</param>
        /// <param name="dwWidth">The width of the desktop in pixels if the desktop is a custom size.</param>
        /// <param name="dwHeight">The height of the desktop in pixels if the desktop is a custom size.</param>
        /// <param name="pubObj">The address of a Desktop object.</param>
        /// <returns>True if the operation completed successfully.</returns>
        protected bool TranslateDesktopSize(DesktopSizes size, uint dwWidth, uint dwHeight, ref PubItem pubObj)
        {
            // The cast throws InvalidCastException when pubObj is not a PubDesktop, and nothing in
            // this method catches it.
            PubDesktop PDpubObj = (PubDesktop) pubObj;
            switch (size)
            {
                case DesktopSizes.UseAvailableArea:
                    // UseAvailableArea and FullScreen both store 0 x 0. Only the UseAvailableArea
                    // flag tells them apart.
                    PDpubObj.UseAvailableArea = true; PDpubObj.Width = 0; PDpubObj.Height = 0;
                    break;
                case DesktopSizes.FullScreen:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 0; PDpubObj.Height = 0;
                    break;
                case DesktopSizes.W1024xH576:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1024; PDpubObj.Height = 576;
                    break;
                case DesktopSizes.W1024xH768:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1024; PDpubObj.Height = 768;
                    break;
                case DesktopSizes.W1152xH864:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1152; PDpubObj.Height = 864;
                    break;
                case DesktopSizes.W1280xH1024:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1280; PDpubObj.Height = 1024;
                    break;
                case DesktopSizes.W1280xH720:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1280; PDpubObj.Height = 720;
                    break;
                case DesktopSizes.W1280xH768:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1280; PDpubObj.Height = 768;
                    break;
                case DesktopSizes.W1280xH800:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1280; PDpubObj.Height = 800;
                    break;
                case DesktopSizes.W1280xH960:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1280; PDpubObj.Height = 960;
                    break;
                case DesktopSizes.W1360xH768:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1360; PDpubObj.Height = 768;
                    break;
                case DesktopSizes.W1366xH768:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1366; PDpubObj.Height = 768;
                    break;
                case DesktopSizes.W1400xH1050:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1400; PDpubObj.Height = 1050;
                    break;
                case DesktopSizes.W1440xH900:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1440; PDpubObj.Height = 900;
                    break;
                case DesktopSizes.W1600xH1024:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1600; PDpubObj.Height = 1024;
                    break;
                case DesktopSizes.W1600xH1200:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1600; PDpubObj.Height = 1200;
                    break;
                case DesktopSizes.W1600xH900:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1600; PDpubObj.Height = 900;
                    break;
                case DesktopSizes.W1680xH1050:                    
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1680; PDpubObj.Height = 1050;
                    break;
                case DesktopSizes.W1920xH1080:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1920; PDpubObj.Height = 1080;
                    break;
                case DesktopSizes.W1920xH1200:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1920; PDpubObj.Height = 1200;
                    break;
                case DesktopSizes.W1920xH1440:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 1920; PDpubObj.Height = 1440;
                    break;
                case DesktopSizes.W2048xH1152:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 2048; PDpubObj.Height = 1152;
                    break;
                case DesktopSizes.W640xH480:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 640; PDpubObj.Height = 480;
                    break;
                case DesktopSizes.W800xH600:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 800; PDpubObj.Height = 600;
                    break;
                case DesktopSizes.W854xH480:
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = 854; PDpubObj.Height = 480;
                    break;
                case DesktopSizes.Custom:
                    // Width and height are uint, so "<= 0" only rejects 0. Any non-zero custom
                    // size, such as 1 x 1, is accepted.
                    if (dwWidth <= 0) ThrowTerminatingError(new ErrorRecord(new ArgumentException("Custom desktop size was chosen but width was not set!"), "", ErrorCategory.InvalidArgument, null));
                    if (dwHeight <= 0) ThrowTerminatingError(new ErrorRecord(new ArgumentException("Custom desktop size was chosen but height was not set!"), "", ErrorCategory.InvalidArgument, null));
                    PDpubObj.UseAvailableArea = false; PDpubObj.Width = dwWidth; PDpubObj.Height = dwHeight;
                    break;
                default:
                    // This rejects any enum value not listed above, including numeric casts to
                    // DesktopSizes that have no named member.
                    ThrowTerminatingError(new ErrorRecord(new ArgumentException("Chosen desktop size is invalid!"), "", ErrorCategory.InvalidArgument, null));
                    break;
            }
            // Every failure path goes through ThrowTerminatingError, so this method only ever
            // returns true.
            return true;
        }

        #endregion
    }
}
