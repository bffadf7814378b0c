using PSAdmin.Helpers;
using RASAdminEngine.Core.Enums;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PAProc;
using RASAdminEngine.Processes.RDSProc;
using RASAdminEngine.Processes.RDSScheduleProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Create a new RDS.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.New, Constants.RDSCommandNameString, DefaultParameterSetName = Constants.RDSByServerParameterSet, HelpUri = Constants.NewRDSHelpUri)]
    [OutputType(typeof(RDS))]
    public class NewRDSCommand : RASCmdlet<NewRDSProcModel, NewRDSProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Removes one or more RDS.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, Constants.RDSCommandNameString, DefaultParameterSetName = Constants.RDSByIdParameterSet, HelpUri = Constants.RemoveRDSHelpUri)]
    public class RemoveRDSCommand : RASCmdlet<RemoveRDSProcModel, RemoveRDSProc>
    {
        /// <summary>
        /// Removal emits nothing; the override drops the model so no object reaches the pipeline.
        /// This class declares no OutputType, unlike GetRDSCommand.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                // The model is ignored, so its type never matters and no cast can fail here.
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Gets one or more RDS.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, Constants.RDSCommandNameString, DefaultParameterSetName = Constants.RDSByServerParameterSet, HelpUri = Constants.GetRDSHelpUri)]
    [OutputType(typeof(RDS))]
    public class GetRDSCommand : RASCmdlet<GetRDSProcModel, GetRDSProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Modifies RDS.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, Constants.RDSCommandNameString, DefaultParameterSetName = Constants.RDSByServerParameterSet, HelpUri = Constants.SetRDSHelpUri)]
    public class SetRDSCommand : RASCmdlet<SetRDSProcModel, SetRDSProc>
    {
        /// <summary>
        /// Set produces no output. Only the New and Get RDS cmdlets declare RDS as output, and here
        /// the model is discarded.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Create a new RDS Group.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.New, Constants.RDSGroupCommandNameString, DefaultParameterSetName = Constants.RDSGroupByNameParameterSet, HelpUri = Constants.NewRDSGroupHelpUri)]
    [OutputType(typeof(RDSGroup))]
    public class NewRDSGroupCommand : RASCmdlet<NewRDSGroupProcModel, NewRDSGroupProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Removes one or more RDS Groups.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, Constants.RDSGroupCommandNameString, DefaultParameterSetName = Constants.RDSGroupByIdParameterSet, HelpUri = Constants.RemoveRDSGroupHelpUri)]
    public class RemoveRDSGroupCommand : RASCmdlet<RemoveRDSGroupProcModel, RemoveRDSGroupProc>
    {
        /// <summary>
        /// Removing groups emits nothing, matching the absence of an OutputType attribute on this
        /// class.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Gets one or more RDS Groups.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, Constants.RDSGroupCommandNameString, DefaultParameterSetName = Constants.RDSGroupByNameParameterSet, HelpUri = Constants.GetRDSGroupHelpUri)]
    [OutputType(typeof(RDSGroup))]
    public class GetRDSGroupCommand : RASCmdlet<GetRDSGroupProcModel, GetRDSGroupProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Modifies RDS attributes.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, Constants.RDSGroupCommandNameString, DefaultParameterSetName = Constants.RDSGroupByNameParameterSet, HelpUri = Constants.SetRDSGroupHelpUri)]
    public class SetRDSGroupCommand : RASCmdlet<SetRDSGroupProcModel, SetRDSGroupProc>
    {
        /// <summary>
        /// Changes to group attributes are not echoed back. Read them with GetRDSGroupCommand,
        /// which declares RDSGroup output.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Adds RDS to a group.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Add, Constants.RDSGroupMemberCommandNameString, DefaultParameterSetName = "GroupNameWithRDSServer", HelpUri = Constants.AddRDSGroupMemberHelpUri)]
    public class AddRDSGroupMemberCommand : RASCmdlet<AddRDSGroupMemberProcModel, AddRDSGroupMemberProc>
    {
        /// <summary>
        /// The membership change is not echoed. GetRDSGroupMemberCommand is the one that reads
        /// members back as RDS objects; this cmdlet writes nothing.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Removes RDS from a group.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, Constants.RDSGroupMemberCommandNameString, DefaultParameterSetName = "GroupNameWithRDSServer", HelpUri = Constants.RemoveRDSGroupMemberHelpUri)]
    public class RemoveRDSGroupMemberCommand : RASCmdlet<RemoveRDSGroupMemberProcModel, RemoveRDSGroupMemberProc>
    {
        /// <summary>
        /// Removing members is silent for the same reason as adding them: the model is dropped
        /// here.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Gets members from a group.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, Constants.RDSGroupMemberCommandNameString, DefaultParameterSetName = "GroupName", HelpUri = Constants.GetRDSGroupMemberHelpUri)]
    [OutputType(typeof(RDS))]
    public class GetRDSGroupMemberCommand : RASCmdlet<GetRDSGroupMemberProcModel, GetRDSGroupMemberProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Gets default RDS attributes.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, Constants.RDSDefaultsCommandName, HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-RDSDefaultSettings")]
    [OutputType(typeof(RDSDefaultSiteSettings))]
    public class GetRDSDefaultsCommand : RASCmdlet<GetRDSDefaultsSiteProcModel, GetRDSDefaultsSiteProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Modifies default RDS attributes.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, Constants.RDSDefaultsCommandName, HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-RDSDefaultSettings")]
    public class SetRDSDefaultsCommand : RASCmdlet<SetRDSDefaultsProcModel, SetRDSDefaultsProc>
    {
        /// <summary>
        /// Unlike GetRDSDefaultsCommand, which declares RDSDefaultSiteSettings output, this cmdlet
        /// declares none and writes nothing after updating the defaults.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Gets RDS status.</para>
    /// <para type="description">The Get-RDSStatus cmdlet gets the status, properties and sessions on a specified RDS. Starting with Elratix RAS v16.1, the cmdlet can also retrieve information about applications running in sessions.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, Constants.RDSStatusCommandName, HelpUri = Constants.RDSStatusHelpUri, DefaultParameterSetName = Constants.RDSStatusByServerParameterSet)]
    [OutputType(typeof(RDSSysInfo))]
    [OutputType(typeof(RDSSysInfoSession))]
    [OutputType(typeof(RDSSSysInfoSessionApp))]
    public class GetRDSStatusCommand : RASCmdlet<GetRDSStatusProcModel, GetRDSStatusProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Invokes a RDS session command.</para>
    /// </summary>
    [Cmdlet(VerbsLifecycle.Invoke, Constants.RDSSessionCommandName, DefaultParameterSetName = Constants.RDSStatusByIdParameterSet, HelpUri = Constants.InvokeRDSSessionHelpUri)]
    public class InvokeRDSSessionCommand : RASCmdlet<InvokeRDSSessionProcModel, InvokeRDSSessionProc>
    {
        /// <summary>
        /// Session commands report nothing through the pipeline. Status and session details come
        /// from GetRDSStatusCommand instead.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Invokes a RDS process command.</para>
    /// </summary>
    [Cmdlet(VerbsLifecycle.Invoke, Constants.RDSProcessCommandName, DefaultParameterSetName = Constants.RDSStatusByIdParameterSet, HelpUri = Constants.InvokeRDSProcessHelpUri)]
    public class InvokeRDSProcessCommand : RASCmdlet<InvokeRDSProcessProcModel, InvokeRDSProcessProc>
    {
        /// <summary>
        /// Process commands, like session commands, emit no objects; the model is discarded.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Create a new PA.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.New, Constants.PACommandNameString, DefaultParameterSetName = Constants.RDSByServerParameterSet, HelpUri = Constants.NewPAHelpUri)]
    [OutputType(typeof(PA))]
    public class NewPACommand : RASCmdlet<NewPAProcModel, NewPAProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Removes a PA.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, Constants.PACommandNameString, DefaultParameterSetName = Constants.PAByIdParameterSet, HelpUri = Constants.RemovePAHelpUri)]
    public class RemovePACommand : RASCmdlet<RemovePAProcModel, RemovePAProc>
    {
        /// <summary>
        /// Removing a PA writes nothing, matching the absence of OutputType on this class.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Gets one or more PA.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, Constants.PACommandNameString, DefaultParameterSetName = Constants.PAByServerParameterSet, HelpUri = Constants.GetPAHelpUri)]
    [OutputType(typeof(PA))]
    public class GetPACommand : RASCmdlet<GetPAProcModel, GetPAProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Modifies PA.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, Constants.PACommandNameString, DefaultParameterSetName = Constants.PAByServerParameterSet, HelpUri = Constants.SetPAHelpUri)]
    public class SetPACommand : RASCmdlet<SetPAProcModel, SetPAProc>
    {
        /// <summary>
        /// Set on a PA is silent; GetPACommand is the reader that declares PA output.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Sets PA priority.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, Constants.PAPriorityCommandName, DefaultParameterSetName = Constants.PAByIdParameterSet, HelpUri = Constants.SetPAPriorityHelpUri)]
    public class SetPAPriorityCommand : RASCmdlet<SetPAPriorityProcModel, SetPAPriorityProc>
    {
        /// <summary>
        /// The priority change is not echoed back and the model is ignored.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Promotes a PA to master.</para>
    /// </summary>
    [Cmdlet(VerbsLifecycle.Invoke, Constants.PAPromoteCommandName, DefaultParameterSetName = Constants.PAByIdParameterSet, HelpUri = Constants.InvokePAPromoteToMasterHelpUri)]
    public class InvokePAPromoteToMasterCommand : RASCmdlet<InvokePAPromoteProcModel, InvokePAPromoteProc>
    {
        /// <summary>
        /// Promotion emits nothing. Use GetPAStatusCommand to observe PA state through PASysInfo
        /// output.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                // The model is never inspected, so its type is irrelevant here.
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Gets PA status.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, Constants.PAStatusCommandName, DefaultParameterSetName = Constants.PAByServerParameterSet, HelpUri = Constants.GetPAStatusHelpUri)]
    [OutputType(typeof(PASysInfo))]
    public class GetPAStatusCommand : RASCmdlet<GetPAStatusProcModel, GetPAStatusProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Gets the RDS schedule item.</para>
    /// <para type="description">The Get-RDSSchedule cmdlet gets the RDS schedule items.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, Constants.RDSScheduleCommandName, DefaultParameterSetName = Constants.RDSScheduleByNameParameterSet, HelpUri = Constants.GetRDSScheduleHelpUri)]
    [OutputType(typeof(RDSSchedServerGroupDisableItem))]
    [OutputType(typeof(RDSSchedServerRebootItem))]
    [OutputType(typeof(RDSSchedGroupRebootItem))]
    public class GetRDSScheduleCommand : RASCmdlet<BaseGetRDSScheduleProcModel, GetRDSScheduleProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Removes a RDS schedule item.</para>
    /// <para type="description">Removes a Remote Desktop Services (RDS) schedule item.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, Constants.RDSScheduleCommandName, DefaultParameterSetName = Constants.RDSScheduleByIdParameterSet, HelpUri = Constants.RemoveRDSScheduleHelpUri)]
    public class RemoveRDSScheduleCommand : RASCmdlet<BaseRemoveRDSScheduleProcModel, RemoveRDSScheduleProc>
    {
        /// <summary>
        /// This generic schedule removal writes nothing. It takes BaseRemoveRDSScheduleProcModel,
        /// the same model type as the disable and reboot removal cmdlets.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Creates RDS schedule disable.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.New, Constants.RDSScheduleDisableCommandName, DefaultParameterSetName = Constants.RDSTargetIdsParameterSet, HelpUri = Constants.NewRDSScheduleDisableHelpUri)]
    [OutputType(typeof(RDSSchedItem))]
    public class NewRDSScheduleDisableCommand : RASCmdlet<NewRDSScheduleDisableProcModel, NewRDSScheduleDisableProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Removes RDS schedule disable.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, Constants.RDSScheduleDisableCommandName, DefaultParameterSetName = Constants.RDSScheduleByIdParameterSet, HelpUri = Constants.RemoveRDSScheduleDisableHelpUri)]
    public class RemoveRDSScheduleDisableCommand : RASCmdlet<BaseRemoveRDSScheduleProcModel, RemoveRDSScheduleDisableProc>
    {
        /// <summary>
        /// Disable-item removal shares BaseRemoveRDSScheduleProcModel with the other schedule
        /// removals and, like them, emits nothing.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Gets RDS schedule disable.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, Constants.RDSScheduleDisableCommandName, DefaultParameterSetName = Constants.RDSScheduleByNameParameterSet, HelpUri = Constants.GetRDSScheduleDisableHelpUri)]
    [OutputType(typeof(RDSSchedServerGroupDisableItem))]
    public class GetRDSScheduleDisableCommand : RASCmdlet<BaseGetRDSScheduleProcModel, GetRDSScheduleDisableProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Sets RDS schedule disable.</para>
    /// <para type="description">The Set-RDSScheduleDisable cmdlet sets the RDS schedule.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, Constants.RDSScheduleDisableCommandName, HelpUri = Constants.SetRDSScheduleDisableHelpUri)]
    public class SetRDSScheduleDisableCommand : RASCmdlet<SetRDSScheduleDisableProcModel, SetRDSScheduleDisableProc>
    {
        /// <summary>
        /// This class sets no DefaultParameterSetName and declares no OutputType. Whatever the
        /// process returns is dropped here.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Creates RDS schedule reboot.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.New, Constants.RDSScheduleRebootCommandName, DefaultParameterSetName = Constants.RDSTargetIdsParameterSet, HelpUri = Constants.NewRDSScheduleRebootHelpUri)]
    [OutputType(typeof(RDSSchedItem))]
    public class NewRDSScheduleRebootCommand : RASCmdlet<NewRDSScheduleRebootProcModel, NewRDSScheduleRebootProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Removes RDS schedule reboot.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, Constants.RDSScheduleRebootCommandName, DefaultParameterSetName = Constants.RDSScheduleByIdParameterSet, HelpUri = Constants.RemoveRDSScheduleRebootHelpUri)]
    public class RemoveRDSScheduleRebootCommand : RASCmdlet<BaseRemoveRDSScheduleProcModel, RemoveRDSScheduleRebootProc>
    {
        /// <summary>
        /// Reboot-item removal emits nothing, matching the other two schedule removal cmdlets.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Gets RDS schedule reboot.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, Constants.RDSScheduleRebootCommandName, DefaultParameterSetName = Constants.RDSScheduleByNameParameterSet, HelpUri = Constants.GetRDSScheduleRebootHelpUri)]
    [OutputType(typeof(RDSSchedServerRebootItem))]
    [OutputType(typeof(RDSSchedGroupRebootItem))]
    public class GetRDSScheduleRebootCommand : RASCmdlet<BaseGetRDSScheduleProcModel, GetRDSScheduleRebootProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Sets RDS schedule reboot.</para>
    /// <para type="description">The Set-RDSScheduleReboot cmdlet sets the RDS schedule.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, Constants.RDSScheduleRebootCommandName, HelpUri = Constants.SetRDSScheduleRebootHelpUri)]
    public class SetRDSScheduleRebootCommand : RASCmdlet<SetRDSScheduleRebootProcModel, SetRDSScheduleRebootProc>
    {
        /// <summary>
        /// As with the disable variant, there is no default parameter set and no output; the model
        /// is discarded.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Adds a message to an RDS schedule item.</para>
    /// <para type="description">The Add-RDSScheduleMessage cmdlet adds a message to a Remote Desktop Services (RDS) schedule item.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Add, Constants.RDSScheduleMessageCommandName, DefaultParameterSetName = Constants.RDSScheduleMessageByRDSScheduleIdParameterSet, HelpUri = Constants.AddRDSScheduleMessageHelpUri)]
    public class AddRDSScheduleMessageCommand : RASCmdlet<AddRDSScheduleMessageProcModel, BaseRDSScheduleMessageWithObjProc>
    {
        /// <summary>
        /// This cmdlet uses the same BaseRDSScheduleMessageWithObjProc as the Set and Remove
        /// message cmdlets. All three discard the model, so that process's return value never
        /// reaches the pipeline.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                // Only GetRDSScheduleMessageCommand emits RDSSchedMsg objects; nothing is written
                // here.
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Get messages set in an RDS schedule item.</para>
    /// <para type="description">The Get-RDSScheduleMessage cmdlet gets RDS schedule messages.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, Constants.RDSScheduleMessageCommandName, DefaultParameterSetName = Constants.RDSScheduleMessageByRDSScheduleIdParameterSet, HelpUri = Constants.GetRDSScheduleMessageHelpUri)]
    [OutputType(typeof(RDSSchedMsg))]
    public class GetRDSScheduleMessageCommand : RASCmdlet<GetRDSScheduleMessageProcModel, GetRDSScheduleMessageProc>
    {
    }

    /// <summary>
    /// <para type="synopsis">Sets message set in an RDS schedule item.</para>
    /// <para type="description">The Set-RDSScheduleMessage cmdlet sets the data for a Remote Desktop Services (RDS) schedule message.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, Constants.RDSScheduleMessageCommandName, DefaultParameterSetName = Constants.RDSScheduleMessageByRDSScheduleIdParameterSet, HelpUri = Constants.SetRDSScheduleMessageHelpUri)]
    public class SetRDSScheduleMessageCommand : RASCmdlet<SetRDSScheduleMessageProcModel, BaseRDSScheduleMessageWithObjProc>
    {
        /// <summary>
        /// The updated message is not written back; the model passed in is ignored.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Removes a message set in an RDS schedule item.</para>
    /// <para type="description">The Remove-RDSScheduleMessage cmdlet removes a message under a Remote Desktop Services (RDS) schedule item.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, Constants.RDSScheduleMessageCommandName, DefaultParameterSetName = Constants.RDSScheduleMessageByRDSScheduleIdParameterSet, HelpUri = Constants.RemoveRDSScheduleMessageHelpUri)]
    public class RemoveRDSScheduleMessageCommand : RASCmdlet<RemoveRDSScheduleMessageProcModel, BaseRDSScheduleMessageWithObjProc>
    {
        /// <summary>
        /// Removal through the shared message process is silent, like Add and Set; the model is not
        /// read.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }
}
