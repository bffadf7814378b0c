/*
 * Reads and writes generic settings objects through the connected session's remote settings,
 * stopping with a terminating error when no session exists or any step fails. GetGenObjSettings
 * builds an object of the requested type, fetches its table as XML and decodes it into the object.
 * SetGenObjSettings encodes an object back to XML and submits it with the object's m_RawData. That
 * field holds the lock handle from a locking read. SendTestMail passes addresses to the same
 * session.
 */
using System;
using System.Management.Automation;
using System.Xml;

namespace PSAdmin
{
    public class GenericCmdletHelper : BaseCmdletHelper
    {
        internal RASBaseGenericObj GetGenObjSettings(Type objectType, uint siteID, bool bLock = false, params object[] args)
        {
            // The args pick the constructor of objectType; a type not deriving from
            // RASBaseGenericObj fails at this cast.
            RASBaseGenericObj baseObj = (RASBaseGenericObj)Activator.CreateInstance(objectType, args);

            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            XmlDocument xmlDocObj = new XmlDocument();
            string error = "";
            // Starts as a zero handle and is filled by GetGenTable.
            IntPtr lockPtr = new IntPtr();

            // Retrieve the  table with the specified Table ID
            if (!RASSession.m_RemoteSettings.GetGenTable(bLock, baseObj.GetDBTableID(), ref xmlDocObj, ref siteID, ref lockPtr, ref error))
            {
                // siteID is passed by ref, so a value the table read changes is the one handed to
                // SerializeObject.
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to retrieve settings for " + baseObj.GetObjectTableDesc() + " - " + error), "", ErrorCategory.InvalidResult, null));
            }

            // Decode XML and assign the values to the out values
            if (!baseObj.SerializeObject(true, ref xmlDocObj, ref siteID, ref bLock, ref error))
                ThrowTerminatingError(new ErrorRecord(new System.Runtime.Serialization.SerializationException(error), "", ErrorCategory.InvalidResult, null));

            // Set the lock ptr only if bLock is true
            if (bLock)
                baseObj.m_RawData = lockPtr;
            // With bLock false, m_RawData keeps whatever the constructor set.
            return baseObj;

        }

        internal void SetGenObjSettings(RASBaseGenericObj rasObj,uint siteID = 0)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            XmlDocument xmlDocObj = new XmlDocument();
            // SerializeObject takes a lock flag by ref; a write passes false and ignores any value
            // it returns.
            bool bDummy = false;
            string error = "";

            // false selects encoding the object into XML, the reverse of the true used by
            // GetGenObjSettings.
            if (!rasObj.SerializeObject(false, ref xmlDocObj, ref siteID,ref bDummy, ref error))
                ThrowTerminatingError(new ErrorRecord(new System.Runtime.Serialization.SerializationException(error), "", ErrorCategory.InvalidResult, null));

            // Update Object
            if (!RASSession.m_RemoteSettings.SetGenTable(rasObj.GetDBTableID(), siteID, xmlDocObj, ref rasObj.m_RawData, ref error))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to update " + rasObj.GetObjectTableDesc() + " - " + error), "", ErrorCategory.InvalidResult, null));

        }

/// <summary>
/// Sends a test email through the email settings
/// </summary>
/// <param name="emails">Email address to send the mail to</param>
        internal void SendTestMail(string emails)
        {
            if (RASSession.m_RemoteSettings == null)
            {
                ThrowTerminatingError(new ErrorRecord(new SessionStateException("Session not connected"), "", ErrorCategory.ConnectionError, null));
            }

            // Filled by SendTestMail on failure and appended to the error message.
            string error = "";

            // Send mail
            if (!RASSession.m_RemoteSettings.SendTestMail(emails, ref error))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to send test mail - " + error), "", ErrorCategory.InvalidResult, null));
        }
    }
}
