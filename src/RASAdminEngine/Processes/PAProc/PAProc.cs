/*
 * Runs the Publishing Agent cmdlets and keeps each site's agents in a dense order, numbered 0, 1,
 * 2 and so on, with the first as master. PAHelper gives an agent added through it the next
 * priority, and its Reorder recomputes the order and saves only the agents whose place or
 * mastership changed. Removing deletes the agent and then closes the gap with Reorder; promoting
 * and setting a priority move the agent through Reorder. Settings changes lock the agent, copy the
 * bound parameters and save it through ListObjects.Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.PAProc
{
    /// <summary>
    /// Keeps a site's Publishing Agents in order: a new one comes last; the first is the master.
    /// </summary>
    public class PAHelper : BaseCmdletHelper
    {
        /// <summary>
        /// Objects other than PA pass through unchanged, and true is returned in every case.
        /// </summary>
        protected override bool UpdateNewListObject(ref RASBaseObj baseObj)
        {
            PA pa = baseObj as PA;
            if (pa != null)
            {
                // The site's agent count becomes the new agent's place: with agents at 0 and 1 the
                // count is 2, so it gets priority 2 and is not master; in an empty site it gets 0
                // and becomes master.
                int count = GetListOfListObj(RASObjects.PA, pa.SiteId).Count;
                pa.Priority = (uint)count;
                pa.IsMaster = count == 0;
            }
            return true;
        }

        /// <summary>
        /// Puts pa (if any) at that place in its site's order and saves every agent whose place or mastership changed.
        /// </summary>
        internal void Reorder(uint siteId, PA pa, uint place)
        {
            // The order comes from the stored priorities, with pa left out by Id so it can be
            // reinserted; OrderBy is stable, so equal priorities keep the list's order.
            List<PA> agents = GetListOfListObj(RASObjects.PA, siteId).Cast<PA>().Where(a => pa == null || a.Id != pa.Id).OrderBy(a => a.Priority).ToList();
            // The place is clamped to the list's length: place 7 among 2 other agents puts pa
            // last, at index 2.
            if (pa != null)
                agents.Insert((int)Math.Min(place, (uint)agents.Count), pa);
            for (int i = 0; i < agents.Count; i++)
            {
                // Agents already at their index with the right mastership are skipped. Example:
                // A0, B1, C2 with C moved to place 0 gives C, A, B, so C is saved as 0 and master,
                // A as 1 and B as 2.
                if (agents[i].Priority == i && agents[i].IsMaster == (i == 0))
                    continue;
                // Each agent to change is fetched again by Id with the lock taken. Update releases
                // the lock if the change or save throws; the exception then ends the loop, and
                // agents already saved keep their new places.
                PA agent = (PA)GetListObjByID(RASObjects.PA, agents[i].Id, true);
                // The lambda captures i, but Update runs it before the loop advances, so it sees
                // this iteration's value.
                ListObjects.Update(this, agent, () => { agent.Priority = (uint)i; agent.IsMaster = i == 0; });
            }
        }
    }

    public class GetPAProcModel : GetServerProcModel
    {
    }

    public class GetPAProc : BaseProcess<GetPAProcModel>
    {
        public GetPAProc(Context context) : base(context)
        {
        }

        protected override object Run(GetPAProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // In the Server set with no server named, every agent of the site is returned, sorted
            // by priority.
            if (model.GetParameterSetName() == "Server" && model.Server == null)
            {
                return helper.GetListOfListObj(RASObjects.PA, model.SiteId).Cast<PA>().OrderBy(a => a.Priority).ToList();
            }
            return ListObjects.Find(helper, RASObjects.PA, model.GetParameterSetName(), model.Id, model.Server, model.SiteId);
        }
    }

    public class NewPAProcModel : NewServerProcModel
    {
    }

    public class NewPAProc : BaseProcess<NewPAProcModel>
    {
        public NewPAProc(Context context) : base(context)
        {
        }

        protected override object Run(NewPAProcModel model)
        {
            // PAHelper is used so UpdateNewListObject sets the new agent's priority and
            // mastership; the agent is installed unless NoInstall is set.
            return Use(new PAHelper()).AddListObj(RASObjects.PA, model.SiteId, model.Server, RASAgentOSType.Win32, !model.NoInstall);
        }
    }

    /// <summary>
    /// An agent chosen by server name (and site) or by ID.
    /// </summary>
    public class PAProcModel : ServerProcModel
    {
    }

    public class SetPAProcModel : PAProcModel
    {
        [Parameter(Mandatory = false)]
        public bool Enable { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateLength(0, Constants.MaxLengthString)]
        public string Description { get; set; }
    }

    public class SetPAProc : BaseProcess<SetPAProcModel>
    {
        public SetPAProc(Context context) : base(context)
        {
        }

        protected override object Run(SetPAProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            RASBaseObj pa = ListObjects.Find(helper, RASObjects.PA, model.GetParameterSetName(), model.Id, model.Server, model.SiteId, true);
            // Server, SiteId and Id only pick the agent and are not copied; a bound Enable sets
            // the agent's Enabled property.
            ListObjects.Update(helper, pa, () => ListObjects.SetPassed(model, model.GetBoundParameters(), pa, "Server", "SiteId", "Id"));
            return null;
        }
    }

    public class RemovePAProcModel : PAProcModel
    {

        /// <summary>
        /// <para type="description">Removes the agent without uninstalling it from the server.</para>
        /// </summary>
        [Parameter(Mandatory = false)]
        public SwitchParameter NoUninstall { get; set; }
    }

    /// <summary>
    /// Removes an agent; the site's other agents close up the order (the first is the master).
    /// </summary>
    public class RemovePAProc : BaseProcess<RemovePAProcModel>
    {
        public RemovePAProc(Context context) : base(context)
        {
        }

        protected override object Run(RemovePAProcModel model)
        {
            PAHelper helper = Use(new PAHelper());
            // The agent is read before deletion so its SiteId is still known for the reorder.
            PA pa = (PA)ListObjects.Find(helper, RASObjects.PA, model.GetParameterSetName(), model.Id, model.Server, model.SiteId);
            helper.DelListObj(RASObjects.PA, pa.Server, pa.Id, RASAgentOSType.Win32, !model.NoUninstall);
            // With no agent to insert, place is ignored and the remaining agents are renumbered
            // from 0; if the master was removed, the next agent becomes master.
            helper.Reorder(pa.SiteId, null, 0);
            return null;
        }
    }

    public class InvokePAPromoteProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Id")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Id { get; set; }
    }

    /// <summary>
    /// Makes an agent its site's master: it moves to the top of the order.
    /// </summary>
    public class InvokePAPromoteProc : BaseProcess<InvokePAPromoteProcModel>
    {
        public InvokePAPromoteProc(Context context) : base(context)
        {
        }

        protected override object Run(InvokePAPromoteProcModel model)
        {
            PAHelper helper = Use(new PAHelper());
            // Reorder drops this agent from the list by Id and reinserts it at place 0, so it is
            // saved as priority 0 and master.
            PA pa = (PA)helper.GetListObjByID(RASObjects.PA, model.Id, false);
            helper.Reorder(pa.SiteId, pa, 0);
            return null;
        }
    }

    public class SetPAPriorityProcModel : InvokePAPromoteProcModel
    {
        /// <summary>
        /// <para type="description">The agent's new place in its site's order (0 = first, the master).</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 1)]
        public uint Priority { get; set; }
    }

    public class SetPAPriorityProc : BaseProcess<SetPAPriorityProcModel>
    {
        public SetPAPriorityProc(Context context) : base(context)
        {
        }

        protected override object Run(SetPAPriorityProcModel model)
        {
            PAHelper helper = Use(new PAHelper());
            PA pa = (PA)helper.GetListObjByID(RASObjects.PA, model.Id, false);
            // Priority 0 acts like a promotion; a priority past the end puts the agent last.
            helper.Reorder(pa.SiteId, pa, model.Priority);
            return null;
        }
    }

    public class GetPAStatusProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Server")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Server { get; set; }

        [Parameter(Mandatory = false, Position = 1, ParameterSetName = "Server")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }
    }

    public class GetPAStatusProc : BaseProcess<GetPAStatusProcModel>
    {
        public GetPAStatusProc(Context context) : base(context)
        {
        }

        protected override object Run(GetPAStatusProcModel model)
        {
            RASBaseObj pa = Use(new BaseCmdletHelper()).GetListObjByName(RASObjects.PA, model.SiteId, model.Server, false);
            return new PASysInfo(ServerSysInfo.Load(RASObjects.PA, pa.Id));
        }
    }
}
