/*
 * Cmdlet jobs for RDS hosts and RDS groups: each process class takes a model of bound parameters
 * and, in Run, gets a BaseCmdletHelper through Use to add, list, find, change or remove objects of
 * RASObjects.RDS or RASObjects.RDSGroup. Changes follow one order: the object is found with the
 * lock flag set, then the edit runs as a lambda inside ListObjects.Update. Group membership is
 * held only in each group's RDSIds list. So removing an RDS also walks the groups of its site to
 * drop its ID, and adding or removing a member checks that list first. Get jobs return the whole
 * site's list when the name parameter is left out, and one object otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using PSAdmin;
using PSAdmin.Commands;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.RDSProc
{
    /// <summary>
    /// An RDS chosen by server name (and site) or by ID.
    /// </summary>
    public class RDSProcModel : ServerProcModel
    {
        /// <summary>
        /// Picks the RDS by the model's parameter set, either by the inherited Id or by Server
        /// within SiteId. Pass bLock true when the RDS is then changed through ListObjects.Update,
        /// as SetRDSProc does; read-only callers leave it false.
        /// </summary>
        internal RDS Find(BaseCmdletHelper helper, bool bLock = false)
        {
            return (RDS)ListObjects.Find(helper, RASObjects.RDS, GetParameterSetName(), Id, Server, SiteId, bLock);
        }
    }

    public class NewRDSProcModel : NewServerProcModel
    {
    }

    public class NewRDSProc : BaseProcess<NewRDSProcModel>
    {
        public NewRDSProc(Context context) : base(context)
        {
        }

        protected override object Run(NewRDSProcModel model)
        {
            // The RDS is added to SiteId as a Win32 agent. The last argument is the negation of
            // the NoInstall switch, so the agent is installed unless NoInstall was passed.
            // Whatever AddListObj returns is the job's output.
            return Use(new BaseCmdletHelper()).AddListObj(RASObjects.RDS, model.SiteId, model.Server, RASAgentOSType.Win32, !model.NoInstall);
        }
    }

    public class GetRDSProcModel : GetServerProcModel
    {
    }

    public class GetRDSProc : BaseProcess<GetRDSProcModel>
    {
        public GetRDSProc(Context context) : base(context)
        {
        }

        protected override object Run(GetRDSProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // With the "Server" parameter set and no server name, every RDS of SiteId is returned,
            // for example for a bare Get call. Any other case yields one RDS found by ID or by
            // name.
            if (model.GetParameterSetName() == "Server" && model.Server == null)
            {
                return helper.GetListOfListObj(RASObjects.RDS, model.SiteId);
            }
            return ListObjects.Find(helper, RASObjects.RDS, model.GetParameterSetName(), model.Id, model.Server, model.SiteId);
        }
    }

    /// <summary>
    /// Unbound properties keep their C# defaults here (false, null, 0), so SetRDSProc hands
    /// SetPassed the bound parameter list to tell which values the caller actually gave.
    /// </summary>
    public class SetRDSProcModel : RDSProcModel
    {
        [Parameter(Mandatory = false)]
        public bool Enable { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateLength(0, Constants.MaxLengthString)]
        public string Description { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateLength(0, Constants.MaxLengthString)]
        public string DirectAddress { get; set; }

        [Parameter(Mandatory = false)]
        public bool InheritDefaultAgentSettings { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateRange(1, Constants.MaxPortRange)]
        public uint Port { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateRange(1, 1000)]
        public uint MaxSessions { get; set; }

        /// <summary>
        /// The upper bound is 19 × 24 × 60 × 60 = 1,641,600, the number of seconds in 19 days. 0 is
        /// allowed, unlike Port and MaxSessions.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(0, 19 * 24 * 60 * 60)]
        public uint SessionTimeout { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateRange(0, 19 * 24 * 60 * 60)]
        public uint SessionLogoffTimeout { get; set; }

        [Parameter(Mandatory = false)]
        public AllowURLAndMailRedirection AllowURLAndMailRedirection { get; set; }

        [Parameter(Mandatory = false)]
        public bool AllowRemoteExec { get; set; }

        [Parameter(Mandatory = false)]
        public bool EnableAppMonitoring { get; set; }

        [Parameter(Mandatory = false)]
        public bool UseRemoteApps { get; set; }

        [Parameter(Mandatory = false)]
        public bool EnablePrinting { get; set; }

        [Parameter(Mandatory = false)]
        public bool EnableTWAIN { get; set; }

        [Parameter(Mandatory = false)]
        public bool EnableWIA { get; set; }
    }

    /// <summary>
    /// Changes the passed properties of an RDS.
    /// </summary>
    public class SetRDSProc : BaseProcess<SetRDSProcModel>
    {
        public SetRDSProc(Context context) : base(context)
        {
        }

        protected override object Run(SetRDSProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // The lock flag is set because the RDS is changed right after, inside
            // ListObjects.Update.
            RDS rds = model.Find(helper, true);
            // Server, SiteId and Id only pick the RDS, so SetPassed is told to skip them rather
            // than copy them onto it.
            ListObjects.Update(helper, rds, () => ListObjects.SetPassed(model, model.GetBoundParameters(), rds, "Server", "SiteId", "Id"));
            return null;
        }
    }

    public class RemoveRDSProcModel : RDSProcModel
    {
        /// <summary>
        /// <para type="description">Removes the RDS without uninstalling the RAS agent from it.</para>
        /// </summary>
        [Parameter(Mandatory = false)]
        public SwitchParameter NoUninstall { get; set; }
    }

    /// <summary>
    /// Removes an RDS, and it from the groups of its site.
    /// </summary>
    public class RemoveRDSProc : BaseProcess<RemoveRDSProcModel>
    {
        public RemoveRDSProc(Context context) : base(context)
        {
        }

        protected override object Run(RemoveRDSProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // The RDS is found without the lock flag, since the RDS itself is deleted rather than
            // edited.
            RDS rds = model.Find(helper);
            // The agent is uninstalled unless the NoUninstall switch was passed. rds stays in
            // memory, so its Id and SiteId can still be used below.
            helper.DelListObj(RASObjects.RDS, rds.Server, rds.Id, RASAgentOSType.Win32, !model.NoUninstall);
            // Only groups of the RDS's own site are searched. Each one whose RDSIds holds the
            // removed ID is cleaned, so no group keeps an ID of a deleted RDS; with no such group
            // the loop does nothing.
            foreach (RDSGroup group in helper.GetListOfListObj(RASObjects.RDSGroup, rds.SiteId).Cast<RDSGroup>().Where(g => g.RDSIds.Contains(rds.Id)))
            {
                // The listed group is a plain read, so it is fetched again by ID with the lock
                // flag set, and the edit is made on that copy inside Update.
                RDSGroup locked = (RDSGroup)helper.GetListObjByID(RASObjects.RDSGroup, group.Id, true);
                ListObjects.Update(helper, locked, () => locked.RDSIds.Remove(rds.Id));
            }
            return null;
        }
    }

    public class GetRDSStatusProcModel : RDSProcModel
    {
    }

    /// <summary>
    /// The status of an RDS, with its sessions and the applications running in them.
    /// </summary>
    public class GetRDSStatusProc : BaseProcess<GetRDSStatusProcModel>
    {
        public GetRDSStatusProc(Context context) : base(context)
        {
        }

        protected override object Run(GetRDSStatusProcModel model)
        {
            RDS rds = model.Find(Use(new BaseCmdletHelper()));
            // The status is loaded by the RDS's ID, not its name, and wrapped in RDSSysInfo for
            // output.
            return new RDSSysInfo(ServerSysInfo.Load(RASObjects.RDS, rds.Id));
        }
    }

    public class GetRDSDefaultsSiteProcModel : GetRDSAgentDefaultsCommand
    {
    }

    public class GetRDSDefaultsSiteProc : BaseProcess<GetRDSDefaultsSiteProcModel>
    {
        public GetRDSDefaultsSiteProc(Context context) : base(context)
        {
        }

        protected override object Run(GetRDSDefaultsSiteProcModel model)
        {
            // Run does no lookup of its own; the model, which is itself a
            // GetRDSAgentDefaultsCommand, is handed as it is to Work.
            return Work(model);
        }
    }

    public class SetRDSDefaultsProcModel : SetRDSAgentDefaultsCommand
    {
    }

    public class SetRDSDefaultsProc : BaseProcess<SetRDSDefaultsProcModel>
    {
        public SetRDSDefaultsProc(Context context) : base(context)
        {
        }

        protected override object Run(SetRDSDefaultsProcModel model)
        {
            // Same pattern as the Get job: the SetRDSAgentDefaultsCommand model goes straight to
            // Work.
            return Work(model);
        }
    }

    /// <summary>
    /// An RDS group chosen by name (and site) or by ID.
    /// </summary>
    public class RDSGroupProcModel : NamedProcModel
    {
    }

    public class NewRDSGroupProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Name")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        /// <summary>
        /// SiteId is 0 when not passed: PowerShell applies ValidateRange only to a bound value.
        /// </summary>
        [Parameter(Mandatory = false, Position = 1, ParameterSetName = "Name")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }
    }

    public class NewRDSGroupProc : BaseProcess<NewRDSGroupProcModel>
    {
        public NewRDSGroupProc(Context context) : base(context)
        {
        }

        protected override object Run(NewRDSGroupProcModel model)
        {
            return Use(new BaseCmdletHelper()).AddListObj(RASObjects.RDSGroup, model.SiteId, model.Name);
        }
    }

    public class GetRDSGroupProcModel : GetNamedProcModel
    {
    }

    public class GetRDSGroupProc : BaseProcess<GetRDSGroupProcModel>
    {
        public GetRDSGroupProc(Context context) : base(context)
        {
        }

        protected override object Run(GetRDSGroupProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // With the "Name" parameter set and no name, every group of SiteId is returned. Any
            // other case yields one group by ID or by name.
            if (model.GetParameterSetName() == "Name" && model.Name == null)
            {
                return helper.GetListOfListObj(RASObjects.RDSGroup, model.SiteId);
            }
            return ListObjects.Find(helper, RASObjects.RDSGroup, model.GetParameterSetName(), model.Id, model.Name, model.SiteId);
        }
    }

    public class SetRDSGroupProcModel : RDSGroupProcModel
    {
        [Parameter(Mandatory = false)]
        public bool Enable { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string NewName { get; set; }
    }

    public class SetRDSGroupProc : BaseProcess<SetRDSGroupProcModel>
    {
        public SetRDSGroupProc(Context context) : base(context)
        {
        }

        protected override object Run(SetRDSGroupProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // The group is found with the lock flag set, since it is changed inside Update right
            // after.
            RDSGroup group = (RDSGroup)ListObjects.Find(helper, RASObjects.RDSGroup, model.GetParameterSetName(), model.Id, model.Name, model.SiteId, true);
            ListObjects.Update(helper, group, () =>
            {
                // Name is skipped because it picks the group. A rename goes through NewName
                // instead, which is null when unbound and at least one character when bound.
                ListObjects.SetPassed(model, model.GetBoundParameters(), group, "Name", "SiteId", "Id");
                if (model.NewName != null)
                    group.Name = model.NewName;
            });
            return null;
        }
    }

    public class RemoveRDSGroupProcModel : RDSGroupProcModel
    {
    }

    public class RemoveRDSGroupProc : BaseProcess<RemoveRDSGroupProcModel>
    {
        public RemoveRDSGroupProc(Context context) : base(context)
        {
        }

        protected override object Run(RemoveRDSGroupProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // The group is found without the lock flag and deleted by the name GetObjectName gives
            // and by its ID. The RDS hosts listed in its RDSIds are not deleted here.
            RASBaseObj group = ListObjects.Find(helper, RASObjects.RDSGroup, model.GetParameterSetName(), model.Id, model.Name, model.SiteId);
            helper.DelListObj(RASObjects.RDSGroup, group.GetObjectName(), group.Id);
            return null;
        }
    }

    public class GetRDSGroupMemberProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "GroupName")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string GroupName { get; set; }

        [Parameter(Mandatory = false, ParameterSetName = "GroupName")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }
    }

    public class GetRDSGroupMemberProc : BaseProcess<GetRDSGroupMemberProcModel>
    {
        public GetRDSGroupMemberProc(Context context) : base(context)
        {
        }

        protected override object Run(GetRDSGroupMemberProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // The group is read by name within SiteId, without the lock flag.
            RDSGroup group = (RDSGroup)helper.GetListObjByName(RASObjects.RDSGroup, model.SiteId, model.GroupName, false);
            // Each member ID is looked up in turn, so the list follows RDSIds order. For example,
            // RDSIds [4, 9] gives [RDS 4, RDS 9], and an empty group gives an empty list.
            return group.RDSIds.Select(id => helper.GetListObjByID(RASObjects.RDS, id, false)).ToList();
        }
    }

    public class AddRDSGroupMemberProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "GroupNameWithRDSServer")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string GroupName { get; set; }

        [Parameter(Mandatory = false, ParameterSetName = "GroupNameWithRDSServer")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }

        [Parameter(Mandatory = true, Position = 1, ParameterSetName = "GroupNameWithRDSServer")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string RDSServer { get; set; }

        /// <summary>
        /// Adds (or removes) the RDS to (from) the group: the RDS must be of the group's site.
        /// </summary>
        internal void Change(BaseCmdletHelper helper, bool add)
        {
            // The group is found with the lock flag set, because its RDSIds is edited inside
            // Update.
            RDSGroup group = (RDSGroup)helper.GetListObjByName(RASObjects.RDSGroup, SiteId, GroupName, true);
            ListObjects.Update(helper, group, () =>
            {
                // The RDS name is resolved in group.SiteId, the site the group was found in,
                // rather than in the model's SiteId.
                RASBaseObj rds = helper.GetListObjByName(RASObjects.RDS, group.SiteId, RDSServer, false);
                // The test is true when adding a member already present or removing one that is
                // absent; both cases throw. For example, with add true, RDSIds [3] and rds.Id 3,
                // the test gives true == true and the message is "is already a member".
                if (group.RDSIds.Contains(rds.Id) == add)
                {
                    throw new RASException("RDS " + RDSServer + (add ? " is already" : " is not") + " a member of RDS group " + GroupName, ErrorCategory.InvalidOperation);
                }
                if (add)
                    group.RDSIds.Add(rds.Id);
                else
                    group.RDSIds.Remove(rds.Id);
            });
        }
    }

    public class AddRDSGroupMemberProc : BaseProcess<AddRDSGroupMemberProcModel>
    {
        public AddRDSGroupMemberProc(Context context) : base(context)
        {
        }

        protected override object Run(AddRDSGroupMemberProcModel model)
        {
            model.Change(Use(new BaseCmdletHelper()), true);
            return null;
        }
    }

    /// <summary>
    /// This model reuses every parameter and the Change method of the add model; only the flag
    /// passed in Run differs.
    /// </summary>
    public class RemoveRDSGroupMemberProcModel : AddRDSGroupMemberProcModel
    {
    }

    public class RemoveRDSGroupMemberProc : BaseProcess<RemoveRDSGroupMemberProcModel>
    {
        public RemoveRDSGroupMemberProc(Context context) : base(context)
        {
        }

        protected override object Run(RemoveRDSGroupMemberProcModel model)
        {
            model.Change(Use(new BaseCmdletHelper()), false);
            return null;
        }
    }
}
