/*
 * Commands that create, read, change and remove notification scripts, which are list objects of
 * RASObjects.NotificationScript holding a name, a command and its arguments. New fills the object
 * in the NewListObjHelper callback and adds it under the given name. Get picks by Id or by Name,
 * or lists every script. Set and Remove first load the script by Id, so an unknown Id fails in
 * that lookup before anything is written or deleted. Set changes only the parameters that were
 * bound.
 */
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.NotificationScriptProc
{
    /// <summary>
    /// No parameter names a set, so the default set is resolved. The positions let a call pass
    /// name, command and arguments in that order without naming them, and Arguments defaults to an
    /// empty string.
    /// </summary>
    public class NewRASNotificationScriptProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The name of the script.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public string Name { get; set; }

        /// <summary>
        /// <para type="description">The command the script runs.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 1)]
        [ValidateNotNullOrEmpty]
        public string Command { get; set; }

        /// <summary>
        /// <para type="description">The arguments of the command.</para>
        /// </summary>
        [Parameter(Position = 2)]
        public string Arguments { get; set; } = "";
    }

    /// <summary>
    /// With neither Id nor Name bound, the Name set resolves because it has no mandatory parameter,
    /// and every script is listed.
    /// </summary>
    public class GetRASNotificationScriptProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The name of the script to get (all when not given).</para>
        /// </summary>
        [Parameter(Position = 0, ParameterSetName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// <para type="description">The ID of the script to get.</para>
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = "Id", ValueFromPipelineByPropertyName = true)]
        public uint Id { get; set; }
    }

    /// <summary>
    /// Id is the only parameter with a named set, while Command and Arguments belong to every set,
    /// so Id is the only set that can resolve.
    /// </summary>
    public class SetRASNotificationScriptProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The ID of the script to change.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Id", ValueFromPipelineByPropertyName = true)]
        public uint Id { get; set; }

        /// <summary>
        /// <para type="description">The command the script runs.</para>
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        public string Command { get; set; }

        /// <summary>
        /// <para type="description">The arguments of the command.</para>
        /// </summary>
        [Parameter]
        public string Arguments { get; set; }
    }

    public class RemoveRASNotificationScriptProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The ID of the script to remove.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Id", ValueFromPipelineByPropertyName = true)]
        public uint Id { get; set; }
    }

    public class NewRASNotificationScriptProc : BaseProcess<NewRASNotificationScriptProcModel>
    {
        public NewRASNotificationScriptProc(Context context) : base(context)
        {
        }

        protected override object Run(NewRASNotificationScriptProcModel model)
        {
            // The callback casts the object it is given to RASNotificationScript, sets the command
            // and the arguments, and returns the object. A null Arguments is stored as an empty
            // string.
            var helper = Use(new NewListObjHelper(o =>
            {
                ((RASNotificationScript)o).Command = model.Command;
                ((RASNotificationScript)o).Arguments = model.Arguments ?? "";
                return o;
            }));
            return helper.AddListObj(RASObjects.NotificationScript, 0, model.Name);
        }
    }

    public class GetRASNotificationScriptProc : BaseProcess<GetRASNotificationScriptProcModel>
    {
        public GetRASNotificationScriptProc(Context context) : base(context)
        {
        }

        protected override object Run(GetRASNotificationScriptProcModel model)
        {
            GenericCmdletHelper helper = Use(new GenericCmdletHelper());
            if (model.GetParameterSetName() == "Id")
            {
                return helper.GetListObjByID(RASObjects.NotificationScript, model.Id, false);
            }
            // An empty Name is treated like a missing one and lists every script.
            if (!string.IsNullOrEmpty(model.Name))
            {
                return helper.GetListObjByName(RASObjects.NotificationScript, 0, model.Name, false);
            }
            return helper.GetListOfListObj(RASObjects.NotificationScript, 0);
        }
    }

    public class SetRASNotificationScriptProc : BaseProcess<SetRASNotificationScriptProcModel>
    {
        public SetRASNotificationScriptProc(Context context) : base(context)
        {
        }

        protected override object Run(SetRASNotificationScriptProcModel model)
        {
            GenericCmdletHelper helper = Use(new GenericCmdletHelper());
            var script = (RASNotificationScript)helper.GetListObjByID(RASObjects.NotificationScript, model.Id, false);
            // Command is copied only when bound, and Arguments likewise, with a null Arguments
            // stored as an empty string.
            if (model.GetBoundParameters().Contains("Command")) script.Command = model.Command;
            if (model.GetBoundParameters().Contains("Arguments")) script.Arguments = model.Arguments ?? "";
            helper.SetListObj(script);
            return null;
        }
    }

    public class RemoveRASNotificationScriptProc : BaseProcess<RemoveRASNotificationScriptProcModel>
    {
        public RemoveRASNotificationScriptProc(Context context) : base(context)
        {
        }

        protected override object Run(RemoveRASNotificationScriptProcModel model)
        {
            GenericCmdletHelper helper = Use(new GenericCmdletHelper());
            var script = (RASNotificationScript)helper.GetListObjByID(RASObjects.NotificationScript, model.Id, false);
            // Deletes using the name and Id read from the stored script, not from the call.
            helper.DelListObj(RASObjects.NotificationScript, script.Name, script.Id);
            return null;
        }
    }
}
