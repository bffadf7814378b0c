using System;
using System.Collections.Generic;
using System.Xml;
using System.Management.Automation;
using System.Runtime.Serialization;
using PSAdmin.Commands;

namespace PSAdmin
{
    public class BasePubCmdletHelper : BaseCmdletHelper
    {
        /// <summary>
        /// Passed as parentId to GetListOfPubObj to search every folder. This equals uint.MaxValue.
        /// </summary>
        public const uint PubAnyFolder = 0xFFFFFFFF;

        #region common methods for all pub objects
        /// <summary>
        /// Lets derived helpers adjust a new pub Object before it is created
        /// </summary>
        /// <param name="pubObj">The new pub Object, pass reference</param>
        /// <returns>true</returns>
        protected virtual bool UpdateNewPubItem(ref PubItem pubObj)
        {
            // The base version makes no change. AddPubObj calls this just before sending, so
            // overrides can set type-specific fields.
            return true;
        }

        /// <summary>
        /// Addss a new pub Object
        /// </summary>
        /// <param name="objType">The type of Object to add</param>
        /// <param name="Name">New Object Name</param>
        /// <param name="Parent">Parent Id or 0 for root</param>
        /// <param name="Previous">Id or previous Object</param>
        /// <param name="SiteId">A valid site ID where to add object or 0 for default</param>
        /// <returns>The new object.</returns>
        protected RASBaseObj AddPubObj(RASPubObjects objType,  string Name, uint Parent, uint Previous, uint SiteId)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            PubItem newPubObj = RASObjFactory.GetNewPubObject(objType);
            XmlDocument infoBeforeSend = new XmlDocument();
            if (!RASSession.m_RemoteSettings.GetNewPubObj((uint)newPubObj.Type, Name, SiteId, ref infoBeforeSend))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to Create new  " + newPubObj.GetObjectTableDesc()), "",ErrorCategory.InvalidResult, null));

            uint Id = 0;
            string error = "";
            bool unused = false;
            // get infobefore from server and override with whatever we can from new object
            if (!newPubObj.SerializeObject(true, ref infoBeforeSend, ref Id, ref SiteId, ref unused, ref error, true))
                ThrowTerminatingError(new ErrorRecord(new SerializationException(error), "", ErrorCategory.InvalidResult, null));

            newPubObj.ParentId = Parent;
            newPubObj.PreviousId = Previous;

            // Runs after parent and previous are set and before the save pass, so a derived
            // helper's changes are sent. Its return value is ignored.
            UpdateNewPubItem(ref newPubObj);

            // Save pass into the same server template, so fields the object does not model keep
            // the server's defaults, while the name, parent, previous and hook changes above go to
            // the server.
            if (!newPubObj.SerializeObject(false, ref infoBeforeSend, ref Id, ref SiteId, ref unused, ref error, true))
                ThrowTerminatingError(new ErrorRecord(new SerializationException(error), "", ErrorCategory.InvalidResult, null));

            // Reset because the serialize calls above take Id by ref. CreatePubObj then fills Id
            // with the new object's Id.
            Id = 0;
            XmlDocument infoAfterSend = new XmlDocument();
            // create it
            if (!RASSession.m_RemoteSettings.CreatePubObj((uint)newPubObj.Type, Name, Parent, newPubObj.IconId, 
                                                          newPubObj.HDIconId, SiteId, infoBeforeSend, ref Previous, ref Id, ref infoAfterSend, ref error))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to Create  " +
                                    newPubObj.GetObjectTableDesc() + " - " + error), "", ErrorCategory.InvalidResult, null));

            // call serialize to refresh objects with latest stuff
            if (!newPubObj.SerializeObject(true, ref infoAfterSend, ref Id, ref SiteId, ref unused, ref error, true))
                ThrowTerminatingError(new ErrorRecord(new SerializationException(error), "", ErrorCategory.InvalidResult, null));

            WriteVerbose("Successfully added " + newPubObj.GetObjectTableDesc() + " with ID:" + Id);

            return newPubObj;
        }

        /// <summary>
        /// Removes a pub Object
        /// </summary>
        /// <param name="pubObj">The Object to remove</param>
        protected void DelPubObj(PubItem pubObj)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "",ErrorCategory.ConnectionError, null));

            string error = "";
            // Removal is by Id only. The name is used just in messages.
            if (RASSession.m_RemoteSettings.RemovePubObj(pubObj.Id, ref error))
                WriteVerbose("Successfully removed " + pubObj.GetObjectTableDesc() + " : " + pubObj.Name);
            else
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to remove " + pubObj.GetObjectTableDesc() + " : " + pubObj.Name + " - " + error), "" ,ErrorCategory.InvalidResult, null));
        }

        /// <summary>
        /// Gets a pub Object by it's ID
        /// </summary>
        /// <param name="Id">The Id of the pub object</param>
        /// <param name="objType">The type of the pub object</param>
        /// <returns>PubItem</returns>
        protected PubItem GetPubObjByID(uint Id, RASPubObjects objType, uint SiteId, bool bLock = false)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            XmlDocument infoDoc = new XmlDocument();
            string error = "";
            PubItem pubObj = null;
            try
            {
                if (!RASSession.m_RemoteSettings.GetPubObjByID(Id, objType, SiteId, bLock, ref infoDoc, ref error))
                    ThrowTerminatingError(new ErrorRecord(new Exception("Failed to retrieve published item  with Id:" + Id + " - " + error), "",ErrorCategory.InvalidResult, null));

                // The concrete class comes from the Type node the server returned, not from
                // objType. A missing node or unparsable value throws and is handled by the catch
                // below.
                pubObj = RASObjFactory.GetNewPubObject((RASPubObjects)uint.Parse(infoDoc.SelectSingleNode("RootXML").SelectSingleNode("Type").InnerText));

                if (!pubObj.SerializeObject(true, ref infoDoc, ref Id, ref SiteId, ref bLock, ref error, true))
                    ThrowTerminatingError(new ErrorRecord(new SerializationException(error), "", ErrorCategory.InvalidResult, null));

                WriteVerbose("Successfully retrieved published Item Id:" + Id);

                return pubObj;
            }
            catch (Exception e)
            {
                // Unlocks only when the object was already built. A failure before the factory
                // call unlocks nothing here. Terminating errors raised inside the try are also
                // caught here and re-raised.
                if (bLock && pubObj != null)
                    UnlockObj(pubObj);

                ThrowTerminatingError(new ErrorRecord(e, "", ErrorCategory.InvalidResult, null));
                // Unreachable once ThrowTerminatingError has thrown. It is present because the
                // compiler cannot see that the call never returns.
                return null;
            }
        }

        /// <summary>
        /// Gets a list of pub objects
        /// </summary>
        /// <param name="parentId">The parent Id of where to search for items or 0xFFFFFFFF for all folders</param>
        /// <param name="pubType">The Type of objects to search for or RASPubObjects.PUB_TYPE_UNKNOWN for all</param>
        /// <param name="name">The name of the Object or empty string for all</param>
        /// <param name="SiteId">Specify the site Id where to look for the objects or 0 to use the default RAS Site Id</param>
        /// <returns>List of Pub Objects</returns>
        protected List<PubItem> GetListOfPubObj(uint parentId, string name, RASPubObjects pubType, uint SiteId, bool bLock)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "",ErrorCategory.ConnectionError, null));

            XmlDocument infoDoc = new XmlDocument();
            string error = "";
            // pass 0xFFFFFFFF for any folder 
            if (!RASSession.m_RemoteSettings.GetListOfPubObj(parentId, name, pubType, SiteId, bLock, ref infoDoc, ref error))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to retrieve list of published items  - " + error), "",ErrorCategory.InvalidResult, null));

            List<PubItem> objs = new List<PubItem>();

            XmlNode infoRoot = infoDoc.SelectSingleNode("RootXML");
            // Children are named PubObj plus a four-digit index starting at 1. For example, 1
            // gives "PubObj0001" and 12 gives "PubObj0012". The "0000" format pads but never
            // truncates, so 10000 gives "PubObj10000". The loop ends at the first missing index,
            // so any gap ends the list. If there is no PubObj0001, an empty list is returned.
            int nIndex = 1;
            while (true)
            {
                string sName = "PubObj" + (nIndex).ToString("0000");
                XmlNode infoNode = infoRoot.SelectSingleNode(sName);
                if (infoNode == null)
                    break;

                uint type = uint.Parse(infoNode.SelectSingleNode("Type").InnerText);
                uint Id = uint.Parse(infoNode.SelectSingleNode("ID").InnerText);

                // Items of another type are skipped here as well. The index must still advance or
                // the loop would look up the same child forever.
                if (pubType != RASPubObjects.PUB_TYPE_UNKNOWN && pubType != (RASPubObjects)type)
                {
                    // ignore object
                    nIndex++;
                    continue;
                }

                XmlDocument tmpDoc = new XmlDocument();
                // Wraps the child's content in its own RootXML, so each item is loaded from a
                // single-object document of the same shape GetPubObjByID reads.
                tmpDoc.LoadXml("<RootXML>" + infoNode.InnerXml + "</RootXML>");

                PubItem pubObj = RASObjFactory.GetNewPubObject((RASPubObjects)type);

                // SiteId and bLock are the same variables for every item and are passed by ref on
                // each pass.
                if (!pubObj.SerializeObject(true, ref tmpDoc, ref Id, ref SiteId, ref bLock, ref error, true))
                    ThrowTerminatingError(new ErrorRecord(new SerializationException(error), "", ErrorCategory.InvalidResult, null));

                objs.Add(pubObj);
                nIndex++;
            }

            WriteVerbose("Successfully retrieved " + objs.Count + " Published Items Objects");
            return objs;
        }

        /// <summary>
        /// Applies the changes to the pub object in the database
        /// </summary>
        /// <param name="pubObj">The pub object to commit in database</param>
        protected void SetPubObj(PubItem pubObj)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            XmlDocument infoDoc = new XmlDocument();
            uint Id = 0;
            uint SiteId = 0;
            bool unused = false;
            string error = "";

            // Id and SiteId start at 0. The save pass is relied on to fill Id, which then selects
            // the object to update.
            if (!pubObj.SerializeObject(false, ref infoDoc, ref Id, ref SiteId, ref unused, ref error, true))
                ThrowTerminatingError(new ErrorRecord(new SerializationException(error), "", ErrorCategory.InvalidResult, null));

            if (!RASSession.m_RemoteSettings.SetPubObj(Id, (uint)pubObj.Type, pubObj.Name, pubObj.IconId, pubObj.HDIconId, infoDoc, ref error))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to update " + pubObj.GetObjectTableDesc() + 
                    ":" + pubObj.Name + " - " + error), "", ErrorCategory.InvalidResult, null));
        }

        /// <summary>
        /// Adds a new Icon
        /// </summary>
        /// <param name="szFilePath">Full path on the server where to store the icon</param>
        /// <param name="dwIconIndex">The Index or 0 for single icon</param>
        /// <param name="dwIconID">Icon ID</param>
        /// <param name="dwHDIconID">HD Icon ID (should ideally 64x64) or 0 </param>
        /// <returns></returns>
        protected bool CreateIcon(string szFilePath, uint dwIconIndex, ref uint dwIconID, ref uint dwHDIconID, 
                                  Boolean failOnError = true)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            string error = "";
            if (!RASSession.m_RemoteSettings.CreateIcon(szFilePath, dwIconIndex, ref dwIconID, ref dwHDIconID, ref error))
            {
                // With failOnError false, a failure returns false instead of terminating. The icon
                // ids are then whatever the server call left in them.
                if (failOnError)
                {
                    ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Failed to set icon " + szFilePath + " - " + error), "", ErrorCategory.InvalidOperation, null));
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Translate desktop size enum to settings
        /// <param name="pubObj">Pub Desktop to update, pass reference</param>
        /// <param name="size">Size enum</param>
        /// <param name="dwWidth">Width in case of custom</param>
        /// <param name="dwHeight">Height in case of custom</param>
        // </summary>
        protected bool TranslateDesktopSize(DesktopSizes size, uint dwWidth, uint dwHeight, ref PubItem pubObj)
        {
            // The cast throws InvalidCastException unless pubObj is a PubDesktop.
            PubDesktop desktop     = (PubDesktop)pubObj;

            switch (size)
            {
                // UseAvailableArea and FullScreen both clear Width and Height to 0. They differ
                // only in the UseAvailableArea flag.
                case DesktopSizes.UseAvailableArea:
                    desktop.UseAvailableArea = true;
                    desktop.Width  = 0;
                    desktop.Height = 0;
                    break;
                case DesktopSizes.FullScreen:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 0;
                    desktop.Height = 0;
                    break;
                case DesktopSizes.W1024xH576: // 16:9
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1024;
                    desktop.Height = 576;
                    break;
                case DesktopSizes.W1024xH768:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1024;
                    desktop.Height = 768;
                    break;
                case DesktopSizes.W1152xH864:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1152;
                    desktop.Height = 864;
                    break;
                case DesktopSizes.W1280xH1024:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1280;
                    desktop.Height = 1024;
                    break;
                case DesktopSizes.W1280xH720: // 16:9
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1280;
                    desktop.Height = 720;
                    break;
                case DesktopSizes.W1280xH768:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1280;
                    desktop.Height = 768;
                    break;
                case DesktopSizes.W1280xH800:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1280;
                    desktop.Height = 800;
                    break;
                case DesktopSizes.W1280xH960:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1280;
                    desktop.Height = 960;
                    break;
                case DesktopSizes.W1360xH768: // 16:9
                    desktop.UseAvailableArea = false;
                    desktop.Width = 1360;
                    desktop.Height = 768;
                    break;
                case DesktopSizes.W1366xH768: // 16:9
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1366;
                    desktop.Height = 768;
                    break;
                case DesktopSizes.W1400xH1050:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1400;
                    desktop.Height = 1050;
                    break;
                case DesktopSizes.W1440xH900:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1440;
                    desktop.Height = 900;
                    break;
                case DesktopSizes.W1600xH1024:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1600;
                    desktop.Height = 1024;
                    break;
                case DesktopSizes.W1600xH1200:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1600;
                    desktop.Height = 1200;
                    break;
                case DesktopSizes.W1600xH900: // 16:9
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1600;
                    desktop.Height = 900;
                    break;
                case DesktopSizes.W1680xH1050: // 16:10
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1680;
                    desktop.Height = 1050;
                    break;
                case DesktopSizes.W1920xH1080: // 16:9 
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1920;
                    desktop.Height = 1080;
                    break;
                case DesktopSizes.W1920xH1200: // 16:10
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1920;
                    desktop.Height = 1200;
                    break;
                case DesktopSizes.W1920xH1440:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 1920;
                    desktop.Height = 1440;
                    break;
                case DesktopSizes.W2048xH1152:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 2048;
                    desktop.Height = 1152;
                    break;
                case DesktopSizes.W640xH480:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 640;
                    desktop.Height = 480;
                    break;
                case DesktopSizes.W800xH600:
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 800;
                    desktop.Height = 600;
                    break;
                case DesktopSizes.W854xH480: // 16:9
                    desktop.UseAvailableArea = false;
                    desktop.Width  = 854;
                    desktop.Height = 480;
                    break;
                case DesktopSizes.Custom:
                    // The sizes are uint, so this check only rejects 0. For example, Custom with
                    // 1920 and 0 stops on the height check.
                    if (dwWidth <= 0)
                        ThrowTerminatingError(new ErrorRecord(new ArgumentException("Custom desktop size was chosen but width was not set!"), "", ErrorCategory.InvalidArgument, null));
                    if (dwHeight <= 0)
                        ThrowTerminatingError(new ErrorRecord(new ArgumentException("Custom desktop size was chosen but height was not set!"), "", ErrorCategory.InvalidArgument, null));

                    desktop.UseAvailableArea = false;
                    desktop.Width = dwWidth;
                    desktop.Height = dwHeight;
                    break;
                // Any enum value not listed here terminates the command, so a new DesktopSizes
                // member needs its own case.
                default:
                    ThrowTerminatingError(new ErrorRecord(new ArgumentException("Chosen desktop size is invalid!"), "", ErrorCategory.InvalidArgument, null));
                    break;
            }

            return true;
        }

        #endregion

        #region common methods for default settings
        /// <summary>
        /// Get's a specific Pub Object default settings
        /// </summary>
        /// <param name="SiteId">Site Id where to look for the settings or 0 for default site Id</param>
        /// <returns></returns>
        internal RASBaseDefaultObj GetDefaultPubObject(uint siteId, bool bLock = false)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            XmlDocument infoDoc = new XmlDocument();
            string error = "";
            PubDefaultSettings defaultObj = new PubDefaultSettings();
            IntPtr ptr = new IntPtr();
            // siteId is passed by ref, so whatever site id the server reports is what the object
            // stores when loaded.
            if (!RASSession.m_RemoteSettings.GetDefaultPubObj(bLock, ref infoDoc, ref siteId, ref ptr, ref error))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to retrieve defaults for " + defaultObj.GetObjectTableDesc() + " - " + error), "", ErrorCategory.InvalidResult, null));

            if (!defaultObj.SerializeObject(true, ref infoDoc, ref siteId, ref bLock, ref error))
                ThrowTerminatingError(new ErrorRecord(new SerializationException(error), "", ErrorCategory.InvalidResult, null));

            // save raw pointer only for default resource
            if (bLock)
                defaultObj.m_RawData = ptr;

            return defaultObj;
        }

        /// <summary>
        /// Commit Updates to Default Settings for a specific Object
        /// </summary>
        /// <param name="pubDefSett">The chnaged default settings object</param>
        /// <param name="siteId">Site Id where to apply the settings or 0 for the default site Id</param>
        protected void SetDefaultPubObject(PubDefaultSettings pubDefSett, uint siteId)
        {
            if (RASSession.m_RemoteSettings == null)
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));

            XmlDocument infoDoc = new XmlDocument();
            bool unused = false;
            string error = "";
            // The save pass replaces siteId with the object's own SiteId and infoDoc with the
            // document kept at load. So the siteId argument is overwritten before the server call,
            // and the update is written into the originally loaded XML.
            if (!pubDefSett.SerializeObject(false, ref infoDoc, ref siteId, ref unused, ref error))
                ThrowTerminatingError(new ErrorRecord(new SerializationException(error), "", ErrorCategory.InvalidResult, null));

            // The raw data is passed by ref. It holds the pointer kept only when the defaults were
            // fetched with a lock.
            if (!RASSession.m_RemoteSettings.SetDefaultPubObj(siteId, infoDoc, ref pubDefSett.m_RawData, ref error))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to update " + pubDefSett.GetObjectTableDesc() + " - " + error), "", ErrorCategory.InvalidResult, null));
        }

        #endregion
    }

    public abstract class RASBaseDefaultObj : IComparable<RASBaseDefaultObj>, IComparable
    {
        /// <summary>
        /// Set only by a load pass, and reported by IsObtainedWithLock.
        /// </summary>
        private bool m_bObtainedWithLock = false;
        private XmlDocument m_xmlDoc;
        public uint SiteId { get; internal set; }

        internal abstract uint GetDBTableID();
        internal abstract string GetObjectTableDesc();

        /// <summary>
        /// Obtained with lock 
        /// </summary>
        internal bool IsObtainedWithLock() { return m_bObtainedWithLock; }

        /// <summary>
        /// With bLoad true, the lock flag, document and site id are stored on the object. With
        /// bLoad false, they are handed back through the ref parameters, so a save reuses the
        /// document obtained at load.
        /// </summary>
        internal bool SerializeObject(bool bLoad, ref XmlDocument xmlDoc, ref uint objSiteId, ref bool bLock, ref string error)
        {
            if (bLoad == true)
            {
                m_bObtainedWithLock = bLock;
                m_xmlDoc = xmlDoc;
                SiteId = objSiteId;
            }
            else
            {
                bLock = m_bObtainedWithLock;
                xmlDoc = m_xmlDoc;
                objSiteId = SiteId;
            }

            XmlNode node = xmlDoc.SelectSingleNode("/RootXML");

            // Only SerializationException is turned into a false return with a message. Any other
            // exception propagates to the caller.
            try
            {
                Serialize(bLoad, ref node);
            }
            catch(SerializationException se)
            {
                error = se.Message + " for " + GetObjectTableDesc();
                return false;
            }

            return true;
        }

        internal abstract void Serialize(bool bLoad, ref XmlNode parentNode);

        /// <summary>
        /// Compares the object with another object
        /// The Type is used as the primary comparision
        /// Derived class is always superior to base class
        /// </summary>
        /// <param name="other">Object to compare with</param>
        /// <returns>-1 - less 0 - equal, 1 - more </returns>
        public int CompareTo(object obj)
        {
            // Null is accepted and handled by the typed overload, where it sorts first. Any
            // non-null object of another type throws.
            if (obj != null && !(obj is RASBaseDefaultObj))
                throw new ArgumentException("Object must be of type RASBaseObj.");

            return CompareTo(obj as RASBaseDefaultObj);
        }

        /// <summary>
        /// Compares the object with another object
        /// The Type is used as the primary comparision
        /// Derived class is always superior to base class
        /// </summary>
        /// <param name="other">Object to compare with</param>
        /// <returns>-1 - less 0 - equal, 1 - more </returns>
        public int CompareTo(RASBaseDefaultObj other)
        {
            // Values decide first. Type order only breaks ties, so objects with equal values but
            // different classes still compare as unequal.
            int nCmp = CompareToValues(other);

            if (nCmp == 0)
                nCmp = CompareTypes(other);

            return nCmp;
        }

        /// <summary>
        /// Compares the object with another object
        /// This virtual metho always compare the type of the object
        /// </summary>
        /// <param name="other">Object to compare with</param>
        /// <returns>-1 - less 0 - equal, 1 - more </returns>
        protected virtual int CompareToValues(RASBaseDefaultObj other)
        {
            // A non-null object sorts after null. Overrides must keep returning non-zero for null,
            // because CompareTypes calls GetType on other without a null check.
            if (other == null)
                return 1;

            return 0;
        }

        /// <summary>
        /// Compares the object types
        /// </summary>
        /// <param name="other">Object to compare with</param>
        /// <returns>-1 - less 0 - equal, 1 - more </returns>
        protected int CompareTypes(RASBaseDefaultObj other)
        {
            int nCmp = 0;

            Type myType = this.GetType();
            Type otherType = other.GetType();

            // A derived class sorts after its base. For example, comparing a base instance with a
            // derived one gives -1 and the reverse gives 1. Unrelated classes are ordered by full
            // type name.
            if (otherType.IsSubclassOf(myType))
                nCmp = -1;
            else if (myType.IsSubclassOf(otherType))
                nCmp = 1;
            else if (myType != otherType)
            {
                nCmp = myType.FullName.CompareTo(otherType.FullName);
            }

            return nCmp;
        }

        public override bool Equals(object obj)
        {
            // Null, or an object of another class, never compares as 0, so either gives false.
            return CompareTo(obj as RASBaseDefaultObj) == 0;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
