using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using PSAdmin;

namespace RASAdminEngine.Core.OutputModels
{
    public enum RDSSchedAction : uint
    {
        Disable = 0,
        Reboot = 1,
    }

    public enum RDSSchedTarget : uint
    {
        RDS = 0,
        RDSGroup = 1,
    }

    public enum RDSSchedRepeat : uint
    {
        Never = 0,
        Daily = 1,
        Weekly = 2,
        Monthly = 3,
    }

    /// <summary>
    /// An RDS schedule item: an action on RDS hosts or RDS groups (by ID) from a start time, with the messages sent
    /// to their users before it; kept as a list object of table RASObjects.RDSSchedule.
    /// </summary>
    public class RDSSchedItem : RASBaseObj
    {
        public string Name { get { return m_Name; } internal set { m_Name = value; } }
        public uint SiteId { get { return m_SiteId; } internal set { m_SiteId = value; } }
        public bool Enabled { get; internal set; }
        public RDSSchedAction Action { get; internal set; }
        public DateTime StartTime { get { return DateTime.Parse(Start, CultureInfo.InvariantCulture); } internal set { Start = value.ToString("s", CultureInfo.InvariantCulture); } }
        public RDSSchedRepeat Repeat { get; internal set; }
        public RDSSchedTarget TargetType { get; internal set; }
        public List<uint> TargetIds { get; internal set; } = new List<uint>();
        internal List<RDSSchedMsg> Messages { get; set; } = new List<RDSSchedMsg>();
        internal string Start { get; set; }

        internal override uint GetDBTableID() { return (uint)RASObjects.RDSSchedule; }
        internal override string GetObjectTableDesc() { return "RDS Schedule"; }
        internal override void LoadDefaultSetings() { }

        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Name");
            RASSerialize.Property(this, bLoad, ref parentNode, "Enabled");
            RASSerialize.Property(this, bLoad, ref parentNode, "Action");
            RASSerialize.Property(this, bLoad, ref parentNode, "Start", "StartTime");
            RASSerialize.Property(this, bLoad, ref parentNode, "Repeat");
            RASSerialize.Property(this, bLoad, ref parentNode, "TargetType");
            RASSerialize.List(this, bLoad, ref parentNode, "TargetIds", "Targets/Target0000", 1);
            RASSerialize.List(this, bLoad, ref parentNode, "Messages", "Messages/Message0000", 1);
        }

        /// <summary>
        /// The item as the class of that action and target (the class of its own when none are given), read from its XML.
        /// </summary>
        internal RDSSchedItem Typed(RDSSchedAction? action = null, RDSSchedTarget? target = null)
        {
            RDSSchedItem item = (action ?? Action) == RDSSchedAction.Disable ? new RDSSchedServerGroupDisableItem()
                : (target ?? TargetType) == RDSSchedTarget.RDS ? (RDSSchedItem)new RDSSchedServerRebootItem() : new RDSSchedGroupRebootItem();
            XmlDocument xmlDoc = GetXML();
            uint id = Id, siteId = m_SiteId;
            bool bLock = IsObtainedWithLock();
            string error = "";
            item.SerializeObject(true, ref xmlDoc, ref id, ref siteId, ref bLock, ref error);
            item.Action = action ?? Action;
            item.TargetType = target ?? TargetType;
            return item;
        }
    }

    /// <summary>
    /// An RDS schedule item that disables RDS hosts or groups for a time.
    /// </summary>
    public class RDSSchedServerGroupDisableItem : RDSSchedItem
    {
        /// <summary>Minutes the targets stay disabled.</summary>
        public uint Duration { get; internal set; }

        protected override void Serialize(bool bLoad, ref XmlNode parentNode)
        {
            base.Serialize(bLoad, ref parentNode);
            RASSerialize.Property(this, bLoad, ref parentNode, "Duration");
        }
    }

    /// <summary>
    /// An RDS schedule item that reboots RDS hosts.
    /// </summary>
    public class RDSSchedServerRebootItem : RDSSchedItem
    {
    }

    /// <summary>
    /// An RDS schedule item that reboots the RDS hosts of RDS groups.
    /// </summary>
    public class RDSSchedGroupRebootItem : RDSSchedItem
    {
    }

    /// <summary>
    /// A message sent to the users of an RDS schedule item's targets before its action.
    /// </summary>
    public class RDSSchedMsg
    {
        public uint Id { get; internal set; }
        public string Title { get; internal set; }
        public string Message { get; internal set; }
        public uint MinutesBefore { get; internal set; }

        public void Serialize(bool bLoad, XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Id", "ID");
            RASSerialize.Property(this, bLoad, ref parentNode, "Title");
            RASSerialize.Property(this, bLoad, ref parentNode, "Message");
            RASSerialize.Property(this, bLoad, ref parentNode, "MinutesBefore");
        }
    }
}
