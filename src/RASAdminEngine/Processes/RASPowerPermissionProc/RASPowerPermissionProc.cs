/*
 * Exposes power permissions as their own commands by reusing the administrator-account cmdlets.
 * Reading goes through GetRASAdminCommand unchanged. Writing copies this model's bound parameters
 * onto a SetRASAdminCommand and runs that through Work.
 */
using System.Management.Automation;
using PSAdmin;
using PSAdmin.Commands;
using RASAdminEngine.Core;

namespace RASAdminEngine.Processes.RASPowerPermissionProc
{
    /// <summary>
    /// Power permissions are kept in the administrator account (RASAdmin's permissions node): read as Get-RASAdminAccount reads it.
    /// </summary>
    public class GetRASPowerPermissionProcModel : GetRASAdminCommand
    {
    }

    /// <summary>
    /// The permission parameters of Set-RASAdminAccount, on the account named by Name, Id or InputObject.
    /// </summary>
    public class SetRASPowerPermissionProcModel : BaseProcModel
    {
        [Parameter(ParameterSetName = "Name", Mandatory = true, Position = 0)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
        [ValidateRange(1, uint.MaxValue)]
        public uint Id { get; set; }

        [Parameter(ParameterSetName = "InputObject", Mandatory = true, ValueFromPipeline = true, Position = 0)]
        public RASAdmin InputObject { get; set; }

        /// <summary>
        /// These parameters are nullable, so a permission that is not passed stays null and is
        /// never copied; only bound parameters reach the worker.
        /// </summary>
        [Parameter]
        public bool? FullPermissions { get; set; }
        [Parameter]
        public bool? AllowSiteChanges { get; set; }
        [Parameter]
        public bool? AllowPublishingChanges { get; set; }
        [Parameter]
        public bool? AllowConnectionChanges { get; set; }
        [Parameter]
        public bool? AllowViewReporting { get; set; }
        [Parameter]
        public bool? AllowViewSiteInfo { get; set; }
        [Parameter]
        public bool? AllowSessionManagement { get; set; }
        [Parameter]
        public bool? AllowClientManagementChanges { get; set; }
        [Parameter]
        public bool? AllowPolicyChanges { get; set; }
        [Parameter]
        public bool? AllowAllSites { get; set; }
        [Parameter]
        public Site[] AllowInSite { get; set; }
    }

    public class GetRASPowerPermissionProc : BaseProcess<GetRASPowerPermissionProcModel>
    {
        public GetRASPowerPermissionProc(Context context) : base(context)
        {
        }

        protected override object Run(GetRASPowerPermissionProcModel model)
        {
            return Work(model);
        }
    }

    public class SetRASPowerPermissionProc : BaseProcess<SetRASPowerPermissionProcModel>
    {
        public SetRASPowerPermissionProc(Context context) : base(context)
        {
        }

        /// <summary>
        /// Runs Set-RASAdminAccount's worker with the passed permission parameters (its rules: full expansion, site list, UserGroup).
        /// </summary>
        protected override object Run(SetRASPowerPermissionProcModel model)
        {
            // A fresh worker gets the model's parameter set name first, so it chooses the account
            // by Name, Id or InputObject as the caller did.
            var worker = new SetRASAdminCommand();
            worker.SetParameterSetName(model.GetParameterSetName());
            // Copies by name through reflection. With -Id 5 -AllowSiteChanges $true, only
            // worker.Id and worker.AllowSiteChanges are set. A bound name with no property on
            // SetRASAdminCommand is skipped, and a property whose type cannot take the value makes
            // SetValue throw.
            foreach (string name in model.GetBoundParameters())
                typeof(SetRASAdminCommand).GetProperty(name)?.SetValue(worker, typeof(SetRASPowerPermissionProcModel).GetProperty(name).GetValue(model));
            return Work(worker);
        }
    }
}
