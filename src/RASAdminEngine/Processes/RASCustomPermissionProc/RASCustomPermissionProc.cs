/*
 * Reads and changes an administrator account's custom permissions through the admin cmdlet helper.
 * The get path returns one permission view for a given ID, or a list with a view for every admin
 * account when no ID is passed. The set path loads the admin and builds a permission view from it.
 * It then copies onto the view only the permission parameters the caller actually bound, saves the
 * view and writes the admin back. Any permission area left unbound keeps its current value.
 */
using System.Linq;
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.RASCustomPermissionProc
{
    /// <summary>
    /// Id is 0 only when omitted, because ValidateRange rejects an explicit 0; Run uses 0 to mean
    /// every account.
    /// </summary>
    public class GetRASCustomPermissionProcModel : BaseProcModel
    {
        /// <summary>
        /// The ID of the administrator account; every account's when omitted.
        /// </summary>
        [Parameter(Position = 0, ValueFromPipelineByPropertyName = true)]
        [ValidateRange(1, uint.MaxValue)]
        public uint Id { get; set; }
    }

    public class SetRASCustomPermissionProcModel : BaseProcModel
    {
        /// <summary>
        /// The ID of the administrator account.
        /// </summary>
        [Parameter(Position = 0, Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [ValidateRange(1, uint.MaxValue)]
        public uint Id { get; set; }

        [Parameter]
        public RASPermission Farm { get; set; }
        [Parameter]
        public RASPermission Publishing { get; set; }
        [Parameter]
        public RASPermission Connection { get; set; }
        [Parameter]
        public RASPermission Sessions { get; set; }
        [Parameter]
        public RASPermission ClientManagement { get; set; }
        [Parameter]
        public RASPermission Policies { get; set; }
    }

    public class GetRASCustomPermissionProc : BaseProcess<GetRASCustomPermissionProcModel>
    {
        public GetRASCustomPermissionProc(Context context) : base(context)
        {
        }

        protected override object Run(GetRASCustomPermissionProcModel model)
        {
            var helper = Use(new AdminCmdletHelper());
            // For example, calling with no argument lists all admins, while -Id 5 returns the
            // single view for admin 5.
            if (model.Id == 0)
                return helper.GetListOfAdminObj(RASObjects.Admin).Select(a => RASCustomPermission.Of((RASAdmin)a)).ToList();
            return RASCustomPermission.Of((RASAdmin)helper.GetAdminObjByID(RASObjects.Admin, model.Id, false));
        }
    }

    public class SetRASCustomPermissionProc : BaseProcess<SetRASCustomPermissionProcModel>
    {
        public SetRASCustomPermissionProc(Context context) : base(context)
        {
        }

        protected override object Run(SetRASCustomPermissionProcModel model)
        {
            var helper = Use(new AdminCmdletHelper());
            var admin = (RASAdmin)helper.GetAdminObjByID(RASObjects.Admin, model.Id, true);
            var permission = RASCustomPermission.Of(admin);
            // The check is on bound names, not on values: an unbound RASPermission property still
            // holds its default and would otherwise overwrite the stored permission.
            var bound = model.GetBoundParameters();
            if (bound.Contains("Farm")) permission.Farm = model.Farm;
            if (bound.Contains("Publishing")) permission.Publishing = model.Publishing;
            if (bound.Contains("Connection")) permission.Connection = model.Connection;
            if (bound.Contains("Sessions")) permission.Sessions = model.Sessions;
            if (bound.Contains("ClientManagement")) permission.ClientManagement = model.ClientManagement;
            if (bound.Contains("Policies")) permission.Policies = model.Policies;
            // The view is saved first, and only then is the admin object it was built from passed
            // to SetAdminObj.
            permission.Save();
            helper.SetAdminObj(admin);
            return null;
        }
    }
}
