/*
 * Models notifications, their defaults and the scripts they run, all stored as XML through
 * RASSerialize. Event and resource notifications share one table and one base class; the base
 * writes the common fields, including Kind, and each subclass appends its own. Code that holds a
 * base RASNotification calls As to reread the same XML, ID, site and lock flag into the subclass
 * that matches a kind.
 */
using System.Xml;
using PSAdmin;

namespace RASAdminEngine.Core.OutputModels
{
    /// <summary>
    /// Stored as a uint in the EventType element of an event notification.
    /// </summary>
    public enum NotificationEventType : uint
    {
        AgentDisconnected = 0,
        AgentReconnected = 1,
        LicenseExpiring = 2,
        FailedLogon = 3,
    }

    public enum NotificationResourceType : uint
    {
        CPU = 0,
        Memory = 1,
        Sessions = 2,
    }

    /// <summary>
    /// A notification (table 170): event and resource notifications share the table; Kind (0 event, 1 resource) tells which.
    /// </summary>
    public class RASNotification : RASBaseObj
    {
        public bool Enabled { get; internal set; }
        public string Recipients { get; internal set; }
        public uint Interval { get; internal set; }
        public uint ScriptId { get; internal set; }
        /// <summary>
        /// As treats 0 as an event and any other value as a resource.
        /// </summary>
        internal uint Kind { get; set; }

        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.Notification;
        }
        internal override string GetObjectTableDesc()
        {
            return "Notification";
        }
        internal override void LoadDefaultSetings()
        {
        }
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Kind");
            RASSerialize.Property(this, bLoad, ref parentNode, "Enabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "Recipients");
            RASSerialize.Property(this, bLoad, ref parentNode, "Interval");
            RASSerialize.Property(this, bLoad, ref parentNode, "ScriptId");
        }

        /// <summary>
        /// This notification's XML read as the class of the given kind.
        /// </summary>
        internal RASNotification As(uint kind)
        {
            // Kind 0 gives an event notification; any other value gives a resource notification,
            // so As(1) and As(7) both build a RASNotificationResource.
            RASNotification n = kind == 0 ? (RASNotification)new RASNotificationEvent() : new RASNotificationResource();
            // Reusing this object's XML, ID and site makes the new object stand for the same
            // stored record.
            XmlDocument xml = GetXML();
            uint id = Id, site = m_SiteId;
            // The lock flag is passed on so the retyped object is loaded with the same lock state.
            bool bLock = IsObtainedWithLock();
            string error = "";
            n.SerializeObject(true, ref xml, ref id, ref site, ref bLock, ref error);
            // Kind is set after loading so the requested kind wins over any Kind read from the
            // XML.
            n.Kind = kind;
            return n;
        }
    }

    public class RASNotificationEvent : RASNotification
    {
        public NotificationEventType Type { get; internal set; }

        internal override string GetObjectTableDesc()
        {
            return "Event notification";
        }
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            // The base runs first, so the shared fields are handled before the subtype's in both
            // load and save.
            base.Serialize(bLoad, ref parentNode);
            // Both subclasses have a Type property but store it under different elements:
            // EventType here and ResourceType in resource notifications.
            RASSerialize.Property(this, bLoad, ref parentNode, "Type", "EventType");
        }
    }

    public class RASNotificationResource : RASNotification
    {
        public NotificationResourceType Type { get; internal set; }
        public uint Threshold { get; internal set; }

        internal override string GetObjectTableDesc()
        {
            return "Resource notification";
        }
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            base.Serialize(bLoad, ref parentNode);
            RASSerialize.Property(this, bLoad, ref parentNode, "Type", "ResourceType");
            RASSerialize.Property(this, bLoad, ref parentNode, "Threshold");
        }
    }

    /// <summary>
    /// What a new notification gets when it is not given its own (generic table 174).
    /// </summary>
    public class RASNotificationDefaults : RASBaseGenericObj
    {
        /// <summary>
        /// Recipients and Interval mirror RASNotification's fields of the same name.
        /// </summary>
        public string Recipients { get; internal set; }
        public uint Interval { get; internal set; }

        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.NotificationDefaults;
        }
        internal override string GetObjectTableDesc()
        {
            return "Notification defaults";
        }
        internal override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Recipients");
            RASSerialize.Property(this, bLoad, ref parentNode, "Interval");
        }
    }

    /// <summary>
    /// A script a notification runs (table 171).
    /// </summary>
    public class RASNotificationScript : RASBaseObj
    {
        /// <summary>
        /// Name is backed by the base object's m_Name field rather than by storage of its own.
        /// </summary>
        public string Name { get { return m_Name; } internal set { m_Name = value; } }
        public string Command { get; internal set; }
        public string Arguments { get; internal set; }

        internal override uint GetDBTableID()
        {
            return (uint)RASObjects.NotificationScript;
        }
        internal override string GetObjectTableDesc()
        {
            return "Notification script";
        }
        /// <summary>
        /// A new script gets no defaults; its strings stay null until they are set or loaded.
        /// </summary>
        internal override void LoadDefaultSetings()
        {
        }
        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Name");
            RASSerialize.Property(this, bLoad, ref parentNode, "Command");
            RASSerialize.Property(this, bLoad, ref parentNode, "Arguments");
        }
    }
}
