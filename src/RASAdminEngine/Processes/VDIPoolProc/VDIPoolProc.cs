/*
 * Defines the models and processes that create, list, change and delete VDI pools, and that add,
 * list and remove a pool's member VMs. Each *ProcModel holds the parameters and the per-record
 * logic. Each small *Proc class binds one model to VDIWorkerProc, whose Run hands the model to
 * Work. Lookups go either by ID or by name plus an optional site, chosen by the bound parameter
 * set. Models override UpdateRASObjectEntries or UpdateNewListObject to edit the pool object
 * passed to them, and they copy optional settings only when the caller bound them.
 */
using System;
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.VDIPoolProc
{
    public class NewVDIPoolProcModel : VDICmdletHelper
    {
        [Parameter(ParameterSetName = "Name", Mandatory = true, Position = 0)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        /// <summary>
        /// SiteId is 0 when omitted, and ValidateRange(1, ...) rules 0 out for any bound value, so
        /// 0 can only mean that no site was given.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }

        [Parameter(Mandatory = false)]
        public string Description { get; set; }

        /// <summary>
        /// Overrides the base member to fill in the new pool. Description is written only if the
        /// caller passed it, so an omitted Description does not put null over whatever the new
        /// object holds.
        /// </summary>
        protected override bool UpdateNewListObject(ref RASBaseObj baseObj)
        {
            if (GetBoundParameters().Contains("Description")) ((VDIPool)baseObj).Description = Description;
            return true;
        }

        protected override void ProcessRecord()
        {
            // AddListObj receives the pool type, the site and the name, and the object it returns
            // becomes the cmdlet's output.
            WriteObject(AddListObj(RASObjects.VDIPool, SiteId, Name));
        }
    }

    /// <summary>
    /// Binds the New model to VDIWorkerProc, whose Run passes the model to Work; every other *Proc
    /// class in this file follows the same pattern.
    /// </summary>
    public class NewVDIPoolProc : VDIWorkerProc<NewVDIPoolProcModel>
    {
        public NewVDIPoolProc(Context context) : base(context) { }
    }

    public class GetVDIPoolProcModel : VDICmdletHelper
    {
        [Parameter(Position = 0, ParameterSetName = "Name", Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        [Parameter(ParameterSetName = "Id", Mandatory = true)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Id { get; set; }

        [Parameter(ParameterSetName = "Name", Mandatory = false, Position = 1)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }

        protected override void ProcessRecord()
        {
            // With no arguments the Name set is used with Name left null, so the whole pool list
            // for SiteId is returned, and true enumerates it into separate output items; -Id 7
            // takes the first branch and returns just that pool.
            if (ParameterSetName == "Id")
                WriteObject(GetListObjByID(RASObjects.VDIPool, Id, false));
            else if (Name == null)
                WriteObject(GetListOfListObj(RASObjects.VDIPool, SiteId), true);
            else
                WriteObject(GetListObjByName(RASObjects.VDIPool, SiteId, Name, false));
        }
    }

    public class GetVDIPoolProc : VDIWorkerProc<GetVDIPoolProcModel>
    {
        public GetVDIPoolProc(Context context) : base(context) { }
    }

    /// <summary>
    /// One pool, by name (and site) or by ID.
    /// </summary>
    public class VDIPoolModel : VDICmdletHelper
    {
        [Parameter(Position = 0, ParameterSetName = "Name", Mandatory = true)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        [Parameter(ParameterSetName = "Id", Mandatory = true)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Id { get; set; }

        [Parameter(ParameterSetName = "Name", Mandatory = false, Position = 1)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }

        /// <summary>
        /// Picks the ID or the name-and-site update from the parameter set and passes true to
        /// either call; the fields themselves are changed in the subclass's UpdateRASObjectEntries.
        /// </summary>
        internal void Update()
        {
            if (ParameterSetName == "Id")
                UpdateRASObjByID(RASObjects.VDIPool, Id, true);
            else
                UpdateRASObjByName(RASObjects.VDIPool, SiteId, Name, true);
        }
    }

    public class SetVDIPoolProcModel : VDIPoolModel
    {
        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string NewName { get; set; }

        [Parameter(Mandatory = false)]
        public string Description { get; set; }

        [Parameter(Mandatory = false)]
        public bool Enabled { get; set; }

        protected override void UpdateRASObjectEntries(ref RASBaseObj baseObj)
        {
            VDIPool pool = (VDIPool)baseObj;
            var bound = GetBoundParameters();
            if (bound.Contains("NewName")) pool.Name = NewName;
            if (bound.Contains("Description")) pool.Description = Description;
            // Enabled is a plain bool, so checking the bound set is what tells an omitted -Enabled
            // apart from an explicit $false; without the check every Set would disable the pool.
            if (bound.Contains("Enabled")) pool.Enabled = Enabled;
        }

        protected override void ProcessRecord()
        {
            Update();
        }
    }

    public class SetVDIPoolProc : VDIWorkerProc<SetVDIPoolProcModel>
    {
        public SetVDIPoolProc(Context context) : base(context) { }
    }

    public class RemoveVDIPoolProcModel : VDIPoolModel
    {
        protected override void ProcessRecord()
        {
            // The pool is looked up first, so DelListObj gets the stored object's own name and Id
            // even when the caller supplied only one of them.
            RASBaseObj pool = ParameterSetName == "Id" ? GetListObjByID(RASObjects.VDIPool, Id, false)
                                                       : GetListObjByName(RASObjects.VDIPool, SiteId, Name, false);
            DelListObj(RASObjects.VDIPool, pool.GetObjectName(), pool.Id);
        }
    }

    public class RemoveVDIPoolProc : VDIWorkerProc<RemoveVDIPoolProcModel>
    {
        public RemoveVDIPoolProc(Context context) : base(context) { }
    }

    /// <summary>
    /// The members of one pool, by pool name (and site) or pool ID.
    /// </summary>
    public class VDIPoolMemberModel : VDICmdletHelper
    {
        [Parameter(ParameterSetName = "Name", Mandatory = true)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string PoolName { get; set; }

        [Parameter(ParameterSetName = "Id", Mandatory = true)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint PoolId { get; set; }

        [Parameter(ParameterSetName = "Name", Mandatory = false)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }

        /// <summary>
        /// Resolves the pool from whichever parameter set was bound and casts the result to
        /// VDIPool, so the member models can read Members directly.
        /// </summary>
        internal VDIPool GetPool()
        {
            return (VDIPool)(ParameterSetName == "Id" ? GetListObjByID(RASObjects.VDIPool, PoolId, false)
                                                      : GetListObjByName(RASObjects.VDIPool, SiteId, PoolName, false));
        }

        // Add/Remove-VDIPoolMember: changes the members in UpdateRASObjectEntries.
        protected override void ProcessRecord()
        {
            // GetPool turns a name lookup into an ID first, so the update always goes by the
            // pool's ID whichever set was used.
            UpdateRASObjByID(RASObjects.VDIPool, GetPool().Id, true);
        }
    }

    public class GetVDIPoolMemberProcModel : VDIPoolMemberModel
    {
        protected override void ProcessRecord()
        {
            // Writes the looked-up pool's members, enumerated one per output item.
            WriteObject(GetPool().Members, true);
        }
    }

    public class GetVDIPoolMemberProc : VDIWorkerProc<GetVDIPoolMemberProcModel>
    {
        public GetVDIPoolMemberProc(Context context) : base(context) { }
    }

    public class AddVDIPoolMemberProcModel : VDIPoolMemberModel
    {
        [Parameter(Mandatory = true)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string VMName { get; set; }

        protected override void UpdateRASObjectEntries(ref RASBaseObj baseObj)
        {
            VDIPool pool = (VDIPool)baseObj;
            // Matching ignores case, so adding vm01 when VM01 is listed raises a ResourceExists
            // error instead of adding a second entry; a new member carries only its name.
            if (pool.Members.Exists(m => m.Name.Equals(VMName, StringComparison.OrdinalIgnoreCase)))
            {
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(VMName + " is already a member of " + pool.Name), "", ErrorCategory.ResourceExists, null));
            }
            pool.Members.Add(new VDIPoolMember { Name = VMName });
        }
    }

    public class AddVDIPoolMemberProc : VDIWorkerProc<AddVDIPoolMemberProcModel>
    {
        public AddVDIPoolMemberProc(Context context) : base(context) { }
    }

    public class RemoveVDIPoolMemberProcModel : VDIPoolMemberModel
    {
        [Parameter(Mandatory = true)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string VMName { get; set; }

        protected override void UpdateRASObjectEntries(ref RASBaseObj baseObj)
        {
            VDIPool pool = (VDIPool)baseObj;
            // RemoveAll drops every member whose name matches ignoring case and returns how many
            // it removed; 0 means nothing matched, which is reported as ObjectNotFound.
            if (pool.Members.RemoveAll(m => m.Name.Equals(VMName, StringComparison.OrdinalIgnoreCase)) == 0)
            {
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(VMName + " is not a member of " + pool.Name), "", ErrorCategory.ObjectNotFound, null));
            }
        }
    }

    /// <summary>
    /// Process that runs the remove-member model, though its class name carries no Remove.
    /// </summary>
    public class VDIPoolMemberProc : VDIWorkerProc<RemoveVDIPoolMemberProcModel>
    {
        public VDIPoolMemberProc(Context context) : base(context) { }
    }
}
