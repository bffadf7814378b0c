/*
 * Creates, reads, changes and removes event and resource notifications, and reads and sets the
 * defaults that new notifications start from. Both kinds share one list under
 * RASObjects.Notification. Each object read from it is recast with As(Kind) into its concrete
 * class, and Load<T> rejects an ID whose kind does not match T. Models apply only the parameters
 * the caller bound, so unset fields keep their stored or default values. A new notification is
 * filled inside a callback in a fixed order: default recipients and interval, then bound model
 * settings, then the kind-specific type and threshold.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Interface;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.RASNotificationProc
{
    /// <summary>
    /// The settings a notification is made or changed with; only those passed are applied.
    /// </summary>
    public class RASNotificationProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">Whether the notification is enabled.</para>
        /// </summary>
        [Parameter]
        public bool Enabled { get; set; }

        /// <summary>
        /// <para type="description">The e-mail addresses the notification is sent to.</para>
        /// </summary>
        [Parameter]
        public string Recipients { get; set; }

        /// <summary>
        /// <para type="description">The minutes before the notification is sent again.</para>
        /// </summary>
        [Parameter]
        public uint Interval { get; set; }

        /// <summary>
        /// <para type="description">The ID of the notification script to run (0: none).</para>
        /// </summary>
        [Parameter]
        public uint ScriptId { get; set; }

        /// <summary>
        /// Only bound parameters are applied. For example, passing just -Interval 30 changes
        /// Interval and leaves Enabled, Recipients and ScriptId as they were. The method is virtual
        /// so the resource set model can add Threshold after these.
        /// </summary>
        internal virtual void Apply(RASNotification n)
        {
            List<string> bound = GetBoundParameters();
            if (bound.Contains("Enabled")) n.Enabled = Enabled;
            if (bound.Contains("Recipients")) n.Recipients = Recipients;
            if (bound.Contains("Interval")) n.Interval = Interval;
            if (bound.Contains("ScriptId")) n.ScriptId = ScriptId;
        }
    }

    public class NewRASNotificationEventProcModel : RASNotificationProcModel
    {
        /// <summary>
        /// <para type="description">The event that raises the notification.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0)]
        public NotificationEventType Type { get; set; }
    }

    public class NewRASNotificationResourceProcModel : RASNotificationProcModel
    {
        /// <summary>
        /// <para type="description">The resource whose use raises the notification.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0)]
        public NotificationResourceType Type { get; set; }

        /// <summary>
        /// <para type="description">The use (percent, or sessions) above which the notification is raised.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 1)]
        public uint Threshold { get; set; }
    }

    /// <summary>
    /// Id and InputObject sit in separate parameter sets, so exactly one of them identifies the
    /// notification. Run prefers InputObject's Id when an object is piped in.
    /// </summary>
    public class BaseSetRASNotificationProcModel<T> : RASNotificationProcModel where T : RASNotification
    {
        /// <summary>
        /// <para type="description">The ID of the notification to change.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Id", ValueFromPipelineByPropertyName = true)]
        public uint Id { get; set; }

        /// <summary>
        /// <para type="description">The notification to change.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "InputObject", ValueFromPipeline = true)]
        public T InputObject { get; set; }
    }

    public class SetRASNotificationResourceProcModel : BaseSetRASNotificationProcModel<RASNotificationResource>
    {
        /// <summary>
        /// <para type="description">The use (percent, or sessions) above which the notification is raised.</para>
        /// </summary>
        [Parameter]
        public uint Threshold { get; set; }

        /// <summary>
        /// The common settings go first, then Threshold. The cast holds because
        /// SetRASNotificationResourceProc loads through Load&lt;RASNotificationResource&gt;, which
        /// hands over only resource notifications.
        /// </summary>
        internal override void Apply(RASNotification n)
        {
            base.Apply(n);
            if (GetBoundParameters().Contains("Threshold")) ((RASNotificationResource)n).Threshold = Threshold;
        }
    }

    /// <summary>
    /// Id has no range check, and GetNotificationProc tests whether Id was bound rather than its
    /// value. So an explicit -Id 0 goes to Load, while an omitted Id lists every notification.
    /// </summary>
    public class GetRASNotificationProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The ID of the notification to get (all when not given).</para>
        /// </summary>
        [Parameter(Position = 0, ValueFromPipelineByPropertyName = true)]
        public uint Id { get; set; }
    }

    public class GetRASNotificationEventProcModel : GetRASNotificationProcModel { }

    public class GetRASNotificationResourceProcModel : GetRASNotificationProcModel { }

    public class RemoveRASNotificationProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The ID of the notification to remove.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Id", ValueFromPipelineByPropertyName = true)]
        public uint Id { get; set; }
    }

    public class RemoveRASNotificationEventProcModel : RemoveRASNotificationProcModel { }

    public class RemoveRASNotificationResourceProcModel : RemoveRASNotificationProcModel { }

    public class GetRASNotificationDefaultsProcModel : BaseProcModel { }

    public class SetRASNotificationDefaultsProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The e-mail addresses a new notification is sent to.</para>
        /// </summary>
        [Parameter]
        public string Recipients { get; set; }

        /// <summary>
        /// <para type="description">The minutes before a new notification is sent again.</para>
        /// </summary>
        [Parameter]
        public uint Interval { get; set; }
    }

    /// <summary>
    /// Event and resource notifications share one table; each is read as the class its kind names.
    /// </summary>
    public abstract class NotificationProc<TModel> : BaseProcess<TModel> where TModel : IInputModel
    {
        protected NotificationProc(Context context) : base(context)
        {
        }

        /// <summary>
        /// Fetches the notification by ID, recasts it to the class its Kind names, and throws
        /// ObjectNotFound unless that class is T. For example, Load&lt;RASNotificationResource&gt;
        /// on an event notification's ID throws even though the ID exists. The new() constraint is
        /// used only to get the table description for the error text.
        /// </summary>
        protected T Load<T>(uint id) where T : RASNotification, new()
        {
            RASNotification n = (RASNotification)Use(new GenericCmdletHelper()).GetListObjByID(RASObjects.Notification, id, false);
            // The type test below sees the class chosen by the stored Kind, not the object as
            // first returned from the list.
            n = n.As(n.Kind);
            if (!(n is T))
            {
                throw new RASException(new T().GetObjectTableDesc() + " with ID " + id + " was not found", ErrorCategory.ObjectNotFound);
            }
            return (T)n;
        }

        /// <summary>
        /// Callers pass kind 0 for events and 1 for resources. The type string goes to AddListObj,
        /// and the added object is recast to its concrete class before it is returned.
        /// </summary>
        protected RASNotification Add(RASNotificationProcModel model, uint kind, string type, System.Action<RASNotification> set)
        {
            // The defaults are read once, before the add, and captured by the callback below.
            var defaults = (RASNotificationDefaults)Use(new GenericCmdletHelper()).GetGenObjSettings(typeof(RASNotificationDefaults), 0);
            var helper = Use(new NewListObjHelper(o =>
            {
                // Order matters here: defaults are set first so that bound Recipients and Interval
                // override them, and set runs last so the mandatory Type and Threshold win.
                RASNotification n = ((RASNotification)o).As(kind);
                n.Recipients = defaults.Recipients;
                n.Interval = defaults.Interval;
                model.Apply(n);
                set(n);
                return n;
            }));
            RASNotification added = (RASNotification)helper.AddListObj(RASObjects.Notification, 0, type);
            return added.As(added.Kind);
        }
    }

    public class NewRASNotificationEventProc : NotificationProc<NewRASNotificationEventProcModel>
    {
        public NewRASNotificationEventProc(Context context) : base(context)
        {
        }

        protected override object Run(NewRASNotificationEventProcModel model)
        {
            // Kind 0 is used, and the cast in the callback relies on As(0) yielding a
            // RASNotificationEvent.
            return Add(model, 0, model.Type.ToString(), n => ((RASNotificationEvent)n).Type = model.Type);
        }
    }

    public class NewRASNotificationResourceProc : NotificationProc<NewRASNotificationResourceProcModel>
    {
        public NewRASNotificationResourceProc(Context context) : base(context)
        {
        }

        protected override object Run(NewRASNotificationResourceProcModel model)
        {
            // Kind 1 is used, so the callback casts to RASNotificationResource to set both Type
            // and the mandatory Threshold.
            return Add(model, 1, model.Type.ToString(), n =>
            {
                ((RASNotificationResource)n).Type = model.Type;
                ((RASNotificationResource)n).Threshold = model.Threshold;
            });
        }
    }

    public abstract class SetNotificationProc<TModel, T> : NotificationProc<TModel> where TModel : BaseSetRASNotificationProcModel<T> where T : RASNotification, new()
    {
        protected SetNotificationProc(Context context) : base(context)
        {
        }

        protected override object Run(TModel model)
        {
            // Only the ID is taken from a piped object. The notification is reloaded, so changes
            // apply to the stored state, not to the piped copy's fields.
            T n = Load<T>(model.InputObject != null ? model.InputObject.Id : model.Id);
            model.Apply(n);
            // Writes the changed notification back to the list.
            Use(new GenericCmdletHelper()).SetListObj(n);
            return null;
        }
    }

    public class SetRASNotificationEventProc : SetNotificationProc<BaseSetRASNotificationProcModel<RASNotificationEvent>, RASNotificationEvent>
    {
        public SetRASNotificationEventProc(Context context) : base(context)
        {
        }
    }

    public class SetRASNotificationResourceProc : SetNotificationProc<SetRASNotificationResourceProcModel, RASNotificationResource>
    {
        public SetRASNotificationResourceProc(Context context) : base(context)
        {
        }
    }

    public abstract class GetNotificationProc<TModel, T> : NotificationProc<TModel> where TModel : GetRASNotificationProcModel where T : RASNotification, new()
    {
        protected GetNotificationProc(Context context) : base(context)
        {
        }

        protected override object Run(TModel model)
        {
            // A bound Id returns one notification of kind T, or throws. An unbound Id returns all
            // notifications that match T.
            if (model.GetBoundParameters().Contains("Id"))
            {
                return Load<T>(model.Id);
            }
            // Each item is recast by its Kind before OfType<T> filters it. When T is
            // RASNotification, as in GetRASNotificationProc, every kind passes the filter.
            return Use(new GenericCmdletHelper()).GetListOfListObj(RASObjects.Notification, 0)
                .Select(o => ((RASNotification)o).As(((RASNotification)o).Kind)).OfType<T>().ToList();
        }
    }

    /// <summary>
    /// T is the base RASNotification, so an ID of either kind is accepted.
    /// </summary>
    public class GetRASNotificationProc : GetNotificationProc<GetRASNotificationProcModel, RASNotification>
    {
        public GetRASNotificationProc(Context context) : base(context)
        {
        }
    }

    public class GetRASNotificationEventProc : GetNotificationProc<GetRASNotificationEventProcModel, RASNotificationEvent>
    {
        public GetRASNotificationEventProc(Context context) : base(context)
        {
        }
    }

    public class GetRASNotificationResourceProc : GetNotificationProc<GetRASNotificationResourceProcModel, RASNotificationResource>
    {
        public GetRASNotificationResourceProc(Context context) : base(context)
        {
        }
    }

    public abstract class RemoveNotificationProc<TModel, T> : NotificationProc<TModel> where TModel : RemoveRASNotificationProcModel where T : RASNotification, new()
    {
        protected RemoveNotificationProc(Context context) : base(context)
        {
        }

        protected override object Run(TModel model)
        {
            // Loading first makes an ID of the wrong kind fail before anything is deleted. The
            // delete description is built from the table name and the ID.
            T n = Load<T>(model.Id);
            Use(new GenericCmdletHelper()).DelListObj(RASObjects.Notification, n.GetObjectTableDesc() + " " + n.Id, n.Id);
            return null;
        }
    }

    /// <summary>
    /// T is the base RASNotification, so this removes a notification of either kind.
    /// </summary>
    public class RemoveRASNotificationProc : RemoveNotificationProc<RemoveRASNotificationProcModel, RASNotification>
    {
        public RemoveRASNotificationProc(Context context) : base(context)
        {
        }
    }

    public class RemoveRASNotificationEventProc : RemoveNotificationProc<RemoveRASNotificationEventProcModel, RASNotificationEvent>
    {
        public RemoveRASNotificationEventProc(Context context) : base(context)
        {
        }
    }

    public class RemoveRASNotificationResourceProc : RemoveNotificationProc<RemoveRASNotificationResourceProcModel, RASNotificationResource>
    {
        public RemoveRASNotificationResourceProc(Context context) : base(context)
        {
        }
    }

    public class GetRASNotificationDefaultsProc : BaseProcess<GetRASNotificationDefaultsProcModel>
    {
        public GetRASNotificationDefaultsProc(Context context) : base(context)
        {
        }

        protected override object Run(GetRASNotificationDefaultsProcModel model)
        {
            // Returns the single defaults object, the same one Add copies recipients and interval
            // from.
            return Use(new GenericCmdletHelper()).GetGenObjSettings(typeof(RASNotificationDefaults), 0);
        }
    }

    public class SetRASNotificationDefaultsProc : BaseProcess<SetRASNotificationDefaultsProcModel>
    {
        public SetRASNotificationDefaultsProc(Context context) : base(context)
        {
        }

        protected override object Run(SetRASNotificationDefaultsProcModel model)
        {
            GenericCmdletHelper helper = Use(new GenericCmdletHelper());
            var defaults = (RASNotificationDefaults)helper.GetGenObjSettings(typeof(RASNotificationDefaults), 0, true);
            // Only bound fields change; the rest of the loaded defaults are written back as they
            // were.
            if (model.GetBoundParameters().Contains("Recipients")) defaults.Recipients = model.Recipients;
            if (model.GetBoundParameters().Contains("Interval")) defaults.Interval = model.Interval;
            helper.SetGenObjSettings(defaults);
            return null;
        }
    }
}
