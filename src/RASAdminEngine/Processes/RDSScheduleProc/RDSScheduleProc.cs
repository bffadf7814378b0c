/*
 * Jobs for RDS schedule items: named, per-site objects of a Disable or Reboot action aimed at RDS
 * hosts or RDS groups, each with a list of messages. Every item read back is passed through Typed.
 * The Disable and Reboot variants of the get, remove, new and set jobs differ only in the action
 * they pass down, which Find checks against the item. A new item is made in two steps: Add checks
 * that its targets exist, then adds it through a NewListObjHelper built with a lambda that runs
 * Fill to set the action, target type and passed values. Message jobs fetch the item by ID with
 * the lock flag set and run the model's Change inside ListObjects.Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.RDSScheduleProc
{
    /// <summary>
    /// An RDS schedule item chosen by name (and site) or by ID.
    /// </summary>
    public class RDSScheduleProcModel : NamedProcModel
    {
        /// <summary>
        /// Uses the model's own parameter set, Id, Name and SiteId. The Set jobs pass bLock true;
        /// the Remove jobs leave it false.
        /// </summary>
        internal RDSSchedItem Find(BaseCmdletHelper helper, RDSSchedAction? action, bool bLock = false)
        {
            return Find(helper, GetParameterSetName(), Id, Name, SiteId, action, bLock);
        }

        /// <summary>
        /// The item (parameter set "Id": of that ID, else of that name), as the class of its kind; with an action given,
        /// it must be an item of that action.
        /// </summary>
        internal static RDSSchedItem Find(BaseCmdletHelper helper, string parameterSet, uint id, string name, uint siteId, RDSSchedAction? action, bool bLock = false)
        {
            RDSSchedItem item = ((RDSSchedItem)ListObjects.Find(helper, RASObjects.RDSSchedule, parameterSet, id, name, siteId, bLock)).Typed();
            // A null action accepts an item of any action. On a mismatch, a lock taken by the
            // lookup is released before the throw, so a failed check does not leave the item
            // locked. For example, Reboot asked of a Disable item gives "is not a reboot schedule
            // item".
            if (action != null && item.Action != action)
            {
                if (bLock)
                    helper.UnlockObj(item);
                throw new RASException("RDS schedule item " + item.Name + " is not a " + action.ToString().ToLower() + " schedule item", ErrorCategory.InvalidArgument);
            }
            return item;
        }

        /// <summary>
        /// Each target must be an RDS host (or an RDS group) the farm holds.
        /// </summary>
        internal static void CheckTargets(BaseCmdletHelper helper, RDSSchedTarget targetType, uint[] targetIds)
        {
            // The returned object is not used; the lookup serves only as the existence check. Any
            // target type other than RDSSchedTarget.RDS is looked up as an RDS group.
            foreach (uint targetId in targetIds)
            {
                helper.GetListObjByID(targetType == RDSSchedTarget.RDS ? RASObjects.RDS : RASObjects.RDSGroup, targetId, false);
            }
        }
    }

    public class BaseGetRDSScheduleProcModel : GetNamedProcModel
    {
    }

    /// <summary>
    /// Gets RDS schedule items: all of them (of the site), or one by name or ID.
    /// </summary>
    public class GetRDSScheduleProc : BaseProcess<BaseGetRDSScheduleProcModel>
    {
        public GetRDSScheduleProc(Context context) : base(context)
        {
        }

        /// <summary>
        /// The action of the items this job gets (null: any).
        /// </summary>
        protected virtual RDSSchedAction? Action { get { return null; } }

        protected override object Run(BaseGetRDSScheduleProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // With the "Name" parameter set and no name, the site's items are typed and then
            // filtered by Action, which keeps all of them in this base class. Any other case goes
            // through Find, so a named item of the wrong action is rejected instead of filtered.
            if (model.GetParameterSetName() == "Name" && model.Name == null)
            {
                return helper.GetListOfListObj(RASObjects.RDSSchedule, model.SiteId).Cast<RDSSchedItem>()
                    .Select(item => item.Typed()).Where(item => Action == null || item.Action == Action).ToList();
            }
            return RDSScheduleProcModel.Find(helper, model.GetParameterSetName(), model.Id, model.Name, model.SiteId, Action);
        }
    }

    /// <summary>
    /// Only Action is overridden, so listing keeps only Disable items and a lookup by name or ID
    /// rejects a Reboot item.
    /// </summary>
    public class GetRDSScheduleDisableProc : GetRDSScheduleProc
    {
        public GetRDSScheduleDisableProc(Context context) : base(context)
        {
        }

        protected override RDSSchedAction? Action { get { return RDSSchedAction.Disable; } }
    }

    /// <summary>
    /// Same as the Disable variant, for Reboot items.
    /// </summary>
    public class GetRDSScheduleRebootProc : GetRDSScheduleProc
    {
        public GetRDSScheduleRebootProc(Context context) : base(context)
        {
        }

        protected override RDSSchedAction? Action { get { return RDSSchedAction.Reboot; } }
    }

    public class BaseRemoveRDSScheduleProcModel : RDSScheduleProcModel
    {
    }

    public class RemoveRDSScheduleProc : BaseProcess<BaseRemoveRDSScheduleProcModel>
    {
        public RemoveRDSScheduleProc(Context context) : base(context)
        {
        }

        /// <summary>
        /// The action of the items this job removes (null: any).
        /// </summary>
        protected virtual RDSSchedAction? Action { get { return null; } }

        protected override object Run(BaseRemoveRDSScheduleProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // The item is found without the lock flag and must match Action before it is deleted
            // by name and ID.
            RDSSchedItem item = model.Find(helper, Action);
            helper.DelListObj(RASObjects.RDSSchedule, item.Name, item.Id);
            return null;
        }
    }

    /// <summary>
    /// Only Action is overridden, so a Reboot item given to this job makes Find throw and is not
    /// deleted.
    /// </summary>
    public class RemoveRDSScheduleDisableProc : RemoveRDSScheduleProc
    {
        public RemoveRDSScheduleDisableProc(Context context) : base(context)
        {
        }

        protected override RDSSchedAction? Action { get { return RDSSchedAction.Disable; } }
    }

    public class RemoveRDSScheduleRebootProc : RemoveRDSScheduleProc
    {
        public RemoveRDSScheduleRebootProc(Context context) : base(context)
        {
        }

        protected override RDSSchedAction? Action { get { return RDSSchedAction.Reboot; } }
    }

    /// <summary>
    /// A new RDS schedule item on RDS hosts or RDS groups given by their IDs.
    /// </summary>
    public class NewRDSScheduleProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "RDSTargetIds")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        [Parameter(Mandatory = false, ParameterSetName = "RDSTargetIds")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }

        [Parameter(Mandatory = false, ParameterSetName = "RDSTargetIds")]
        public RDSSchedTarget TargetType { get; set; }

        /// <summary>
        /// An empty array is refused, but duplicate IDs are accepted here and dropped later in
        /// Fill.
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = "RDSTargetIds")]
        [ValidateNotNullOrEmpty]
        public uint[] TargetIds { get; set; }

        [Parameter(Mandatory = true, ParameterSetName = "RDSTargetIds")]
        public DateTime StartTime { get; set; }

        [Parameter(Mandatory = false, ParameterSetName = "RDSTargetIds")]
        public RDSSchedRepeat Repeat { get; set; }

        /// <summary>
        /// The new item as the class of that action, with the passed values.
        /// </summary>
        internal RASBaseObj Fill(RASBaseObj obj, RDSSchedAction action)
        {
            // Typed turns the object the helper supplies into the class of the given action with
            // TargetType. SetPassed skips Name and SiteId (passed to AddListObj), TargetType
            // (given to Typed) and TargetIds (set next). Any other bound value is copied, such as
            // Duration for a disable item.
            RDSSchedItem item = ((RDSSchedItem)obj).Typed(action, TargetType);
            ListObjects.SetPassed(this, GetBoundParameters(), item, "Name", "SiteId", "TargetType", "TargetIds");
            // Duplicates are dropped in first-seen order: TargetIds [5, 5, 7] is stored as [5, 7].
            item.TargetIds = TargetIds.Distinct().ToList();
            return item;
        }

        /// <summary>
        /// Adds the item (its values set by helper's Fill), once its targets are known to exist; returns it.
        /// </summary>
        internal RDSSchedItem Add(NewListObjHelper helper)
        {
            // The targets are checked before AddListObj, so an unknown target ID stops the job
            // before anything is added.
            RDSScheduleProcModel.CheckTargets(helper, TargetType, TargetIds);
            return ((RDSSchedItem)helper.AddListObj(RASObjects.RDSSchedule, SiteId, Name)).Typed();
        }
    }

    public class NewRDSScheduleDisableProcModel : NewRDSScheduleProcModel
    {
        /// <summary>
        /// <para type="description">Minutes the targets stay disabled.</para>
        /// </summary>
        [Parameter(Mandatory = false, ParameterSetName = "RDSTargetIds")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Duration { get; set; }
    }

    public class NewRDSScheduleDisableProc : BaseProcess<NewRDSScheduleDisableProcModel>
    {
        public NewRDSScheduleDisableProc(Context context) : base(context)
        {
        }

        protected override object Run(NewRDSScheduleDisableProcModel model)
        {
            // Fill runs with RDSSchedAction.Disable through the helper's lambda; Duration, when
            // passed, reaches the item only through Fill's SetPassed call.
            return model.Add(Use(new NewListObjHelper(obj => model.Fill(obj, RDSSchedAction.Disable))));
        }
    }

    public class NewRDSScheduleRebootProcModel : NewRDSScheduleProcModel
    {
    }

    public class NewRDSScheduleRebootProc : BaseProcess<NewRDSScheduleRebootProcModel>
    {
        public NewRDSScheduleRebootProc(Context context) : base(context)
        {
        }

        protected override object Run(NewRDSScheduleRebootProcModel model)
        {
            // Same as the Disable job, with RDSSchedAction.Reboot passed to Fill.
            return model.Add(Use(new NewListObjHelper(obj => model.Fill(obj, RDSSchedAction.Reboot))));
        }
    }

    public class SetRDSScheduleProcModel : RDSScheduleProcModel
    {
        [Parameter(Mandatory = false)]
        public bool Enable { get; set; }

        [Parameter(Mandatory = false)]
        public DateTime StartTime { get; set; }

        [Parameter(Mandatory = false)]
        public RDSSchedRepeat Repeat { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public uint[] TargetIds { get; set; }

        /// <summary>
        /// Changes the passed values of the item, which must be of that action.
        /// </summary>
        internal void Change(BaseCmdletHelper helper, RDSSchedAction action)
        {
            // The item is found with the lock flag set and must be of the given action; otherwise
            // Find releases the lock and throws before Update runs.
            RDSSchedItem item = Find(helper, action, true);
            ListObjects.Update(helper, item, () =>
            {
                // TargetIds is skipped so that new targets are checked first. They are checked
                // against the item's existing TargetType, which this model cannot change, and then
                // stored without duplicates.
                ListObjects.SetPassed(this, GetBoundParameters(), item, "Name", "SiteId", "Id", "TargetIds");
                // When TargetIds is not passed it stays null and the item keeps its current
                // targets.
                if (TargetIds != null)
                {
                    CheckTargets(helper, item.TargetType, TargetIds);
                    item.TargetIds = TargetIds.Distinct().ToList();
                }
            });
        }
    }

    public class SetRDSScheduleDisableProcModel : SetRDSScheduleProcModel
    {
        /// <summary>
        /// <para type="description">Minutes the targets stay disabled.</para>
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Duration { get; set; }
    }

    public class SetRDSScheduleDisableProc : BaseProcess<SetRDSScheduleDisableProcModel>
    {
        public SetRDSScheduleDisableProc(Context context) : base(context)
        {
        }

        protected override object Run(SetRDSScheduleDisableProcModel model)
        {
            // The Disable action is passed, so Find rejects an item of another action; Duration,
            // when passed, reaches the item through SetPassed in Change.
            model.Change(Use(new BaseCmdletHelper()), RDSSchedAction.Disable);
            return null;
        }
    }

    public class SetRDSScheduleRebootProcModel : SetRDSScheduleProcModel
    {
    }

    public class SetRDSScheduleRebootProc : BaseProcess<SetRDSScheduleRebootProcModel>
    {
        public SetRDSScheduleRebootProc(Context context) : base(context)
        {
        }

        protected override object Run(SetRDSScheduleRebootProcModel model)
        {
            model.Change(Use(new BaseCmdletHelper()), RDSSchedAction.Reboot);
            return null;
        }
    }

    /// <summary>
    /// The messages of an RDS schedule item, chosen by its ID.
    /// </summary>
    public abstract class BaseRDSScheduleMessageProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "RDSScheduleId")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint RDSScheduleId { get; set; }

        /// <summary>
        /// Changes the item's messages.
        /// </summary>
        internal abstract void Change(RDSSchedItem item);

        /// <summary>
        /// The item's message of that ID.
        /// </summary>
        internal static RDSSchedMsg FindMessage(RDSSchedItem item, uint id)
        {
            // Messages are matched by their own Id, which is unique only within this item. When
            // none matches, the job throws an ObjectNotFound error.
            RDSSchedMsg msg = item.Messages.FirstOrDefault(m => m.Id == id);
            if (msg == null)
            {
                throw new RASException("Message with ID " + id + " was not found in RDS schedule item " + item.Name, ErrorCategory.ObjectNotFound);
            }
            return msg;
        }
    }

    public class AddRDSScheduleMessageProcModel : BaseRDSScheduleMessageProcModel
    {
        [Parameter(Mandatory = true, Position = 1)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Title { get; set; }

        [Parameter(Mandatory = true, Position = 2)]
        [ValidateLength(1, 1024)]
        public string Message { get; set; }

        /// <summary>
        /// <para type="description">Minutes before the schedule item's action that the message is sent.</para>
        /// </summary>
        [Parameter(Mandatory = false)]
        public uint MinutesBefore { get; set; }

        internal override void Change(RDSSchedItem item)
        {
            // The new ID is one above the highest existing ID, or 1 for an empty list. For
            // example, IDs 1, 2 and 5 give 6. If 5 is then removed, the next add gets 3, so the ID
            // of a removed highest message can come back.
            uint id = item.Messages.Count == 0 ? 1 : item.Messages.Max(m => m.Id) + 1;
            // MinutesBefore is 0 when not passed.
            item.Messages.Add(new RDSSchedMsg { Id = id, Title = Title, Message = Message, MinutesBefore = MinutesBefore });
        }
    }

    public class SetRDSScheduleMessageProcModel : BaseRDSScheduleMessageProcModel
    {
        [Parameter(Mandatory = true, Position = 1)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Id { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Title { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateLength(1, 1024)]
        public string Message { get; set; }

        [Parameter(Mandatory = false)]
        public uint MinutesBefore { get; set; }

        internal override void Change(RDSSchedItem item)
        {
            // FindMessage throws before any change if the ID is unknown. RDSScheduleId and Id only
            // select the item and message, so SetPassed skips them and copies only the bound
            // Title, Message and MinutesBefore.
            ListObjects.SetPassed(this, GetBoundParameters(), FindMessage(item, Id), "RDSScheduleId", "Id");
        }
    }

    public class RemoveRDSScheduleMessageProcModel : BaseRDSScheduleMessageProcModel
    {
        [Parameter(Mandatory = true, Position = 1)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Id { get; set; }

        internal override void Change(RDSSchedItem item)
        {
            // FindMessage throws first for an unknown ID, so Remove is only called with a message
            // taken from this list.
            item.Messages.Remove(FindMessage(item, Id));
        }
    }

    /// <summary>
    /// Adds, changes or removes a message of an RDS schedule item: gets the item with its lock, changes it and saves it.
    /// </summary>
    public class BaseRDSScheduleMessageWithObjProc : BaseProcess<BaseRDSScheduleMessageProcModel>
    {
        public BaseRDSScheduleMessageWithObjProc(Context context) : base(context)
        {
        }

        /// <summary>
        /// The model is the abstract base type, so the subclass bound at run time decides whether a
        /// message is added, changed or removed.
        /// </summary>
        protected override object Run(BaseRDSScheduleMessageProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // Unlike Find, this lookup is by ID only, with no site or name, and the result is not
            // passed through Typed.
            RDSSchedItem item = (RDSSchedItem)helper.GetListObjByID(RASObjects.RDSSchedule, model.RDSScheduleId, true);
            ListObjects.Update(helper, item, () => model.Change(item));
            return null;
        }
    }

    public class GetRDSScheduleMessageProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "RDSScheduleId")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint RDSScheduleId { get; set; }

        [Parameter(Mandatory = false, Position = 1)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Id { get; set; }
    }

    /// <summary>
    /// The messages of an RDS schedule item, or the one of that ID.
    /// </summary>
    public class GetRDSScheduleMessageProc : BaseProcess<GetRDSScheduleMessageProcModel>
    {
        public GetRDSScheduleMessageProc(Context context) : base(context)
        {
        }

        protected override object Run(GetRDSScheduleMessageProcModel model)
        {
            RDSSchedItem item = (RDSSchedItem)Use(new BaseCmdletHelper()).GetListObjByID(RASObjects.RDSSchedule, model.RDSScheduleId, false);
            // Id is 0 only when not passed, since ValidateRange refuses a bound 0. In that case
            // the whole message list is returned; otherwise one message, or an ObjectNotFound
            // error from FindMessage.
            return model.Id == 0 ? item.Messages : BaseRDSScheduleMessageProcModel.FindMessage(item, model.Id);
        }
    }
}
