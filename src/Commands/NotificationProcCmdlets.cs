/*
 * Declares the PowerShell cmdlets for RAS notifications: creating, changing, reading and removing
 * event and resource notifications, plus reading and setting the notification defaults. Every
 * class is sealed and has no code beyond its attributes and, in some cases, an empty ReturnObj
 * override. Each cmdlet's parameters therefore come from its model type and its work from its proc
 * type, both passed to RASCmdlet. The New and Get cmdlets keep RASCmdlet's ReturnObj and declare
 * what they output, while each Set and Remove cmdlet empties that hook. Get-RASNotification
 * declares the same output types as Get-RASNotificationEvent: a single RASNotificationEvent or a
 * list of them.
 */
using RASAdminEngine.Processes.RASNotificationProc;
using RASAdminEngine.Core.OutputModels;
using PSAdmin.Helpers;
using System.Management.Automation;
using System.Collections.Generic;

namespace PSAdmin.Commands
{
    #region New-RASNotificationEvent

    /// <summary>
    /// Create a new RAS event notification.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "RASNotificationEvent", HelpUri = Help.NewRASNotificationEvent)]
    [OutputType(typeof(RASNotificationEvent))]
    public sealed class NewRASNotificationEventCmdlet : RASCmdlet<NewRASNotificationEventProcModel, NewRASNotificationEventProc> { }

    #endregion

    #region New-RASNotificationResource

    /// <summary>
    /// Create a new RAS resource notification.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "RASNotificationResource", HelpUri = Help.NewRASNotificationResource)]
    [OutputType(typeof(RASNotificationResource))]
    public sealed class NewRASNotificationResourceCmdlet : RASCmdlet<NewRASNotificationResourceProcModel, NewRASNotificationResourceProc> { }

    #endregion

    #region Set-RASNotificationEvent

    /// <summary>
    /// Modify a specific RAS event notification.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "RASNotificationEvent", DefaultParameterSetName = "Id", 
        HelpUri = Help.SetRASNotificationEvent)]
    public sealed class SetRASNotificationEventCmdlet : RASCmdlet<BaseSetRASNotificationProcModel<RASNotificationEvent>, SetRASNotificationEventProc> 
    {
        /// <summary>
        /// Empty override, so the modified event notification is not handed on from this hook.
        /// Unlike the resource variant, this cmdlet does not have its own model and instead uses
        /// the generic BaseSetRASNotificationProcModel closed over RASNotificationEvent.
        /// </summary>
        protected override void ReturnObj(object model) { }
    }

    #endregion

    #region Set-RASNotificationResource

    /// <summary>
    /// Modify a specific RAS resource notification.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "RASNotificationResource", DefaultParameterSetName = "Id", 
        HelpUri = Help.SetRASNotificationResource)]
    public sealed class SetRASNotificationResourceCmdlet : RASCmdlet<SetRASNotificationResourceProcModel, SetRASNotificationResourceProc> 
    {
        /// <summary>
        /// Also empty, so changing a resource notification produces no object from this hook. When
        /// the bound parameters fit more than one set, PowerShell picks the Id set named in the
        /// attribute.
        /// </summary>
        protected override void ReturnObj(object model) { }
    }

    #endregion

    #region Get-RASNotification

    /// <summary>
    /// Retrieves all the RAS notifications or a specific RAS notification.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASNotification", HelpUri = Help.GetRASNotification)]
    [OutputType(typeof(RASNotificationEvent))]
    [OutputType(typeof(List<RASNotificationEvent>))]
    public sealed class GetRASNotificationCmdlet : RASCmdlet<GetRASNotificationProcModel, GetRASNotificationProc> {}

    #endregion

    #region Get-RASNotificationEvent

    /// <summary>
    /// Retrieves all the RAS event notifications or a specific RAS event notification.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASNotificationEvent", HelpUri = Help.GetRASNotificationEvent)]
    [OutputType(typeof(RASNotificationEvent))]
    [OutputType(typeof(List<RASNotificationEvent>))]
    public sealed class GetRASNotificationEventCmdlet : RASCmdlet<GetRASNotificationEventProcModel, GetRASNotificationEventProc> {}

    #endregion

    #region Get-RASNotificationResource

    /// <summary>
    /// Retrieves all the RAS resource notifications or a specific RAS resource notification.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASNotificationResource", HelpUri = Help.GetRASNotificationResource)]
    [OutputType(typeof(RASNotificationResource))]
    [OutputType(typeof(List<RASNotificationResource>))]
    public sealed class GetRASNotificationResourceCmdlet : RASCmdlet<GetRASNotificationResourceProcModel, GetRASNotificationResourceProc> { }

    #endregion

    #region Remove-RASNotification

    /// <summary>
    /// Remove a RAS notification.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "RASNotification", DefaultParameterSetName = "Id", 
        HelpUri = Help.RemoveRASNotification)]
    public sealed class RemoveRASNotificationCmdlet : RASCmdlet<RemoveRASNotificationProcModel, RemoveRASNotificationProc> 
    {
        /// <summary>
        /// Removal leaves nothing to return, so this hook is emptied. Id is the default parameter
        /// set here as well.
        /// </summary>
        protected override void ReturnObj(object model) { }
    }

    #endregion

    #region Remove-RASNotificationResource

    /// <summary>
    /// Remove a RAS resource notification.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "RASNotificationResource", DefaultParameterSetName = "Id", 
        HelpUri = Help.RemoveRASNotificationResource)]
    public sealed class RemoveRASNotificationResourceCmdlet : RASCmdlet<RemoveRASNotificationResourceProcModel, RemoveRASNotificationResourceProc> 
    {
        /// <summary>
        /// Same empty hook as Remove-RASNotification, but with its own model and proc for resource
        /// notifications.
        /// </summary>
        protected override void ReturnObj(object model) { }
    }

    #endregion

    #region Remove-RASNotificationEvent

    /// <summary>
    /// Remove a RAS event notification.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "RASNotificationEvent", DefaultParameterSetName = "Id", 
        HelpUri = Help.RemoveRASNotificationEvent)]
    public sealed class RemoveRASNotificationEventCmdlet : RASCmdlet<RemoveRASNotificationEventProcModel, RemoveRASNotificationEventProc> 
    {
        /// <summary>
        /// Same empty hook, paired with the event-specific remove model and proc.
        /// </summary>
        protected override void ReturnObj(object model) { }
    }

    #endregion

    #region Get-RASNotificationDefaults

    /// <summary>
    /// Reads the notification defaults. With no override, it keeps RASCmdlet's ReturnObj and
    /// declares RASNotificationDefaults as its output.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASNotificationDefaults", HelpUri = Help.GetRASNotificationDefaults)]
    [OutputType(typeof(RASNotificationDefaults))]
    public sealed class GetRASNotificationDefaultsCmdlet : RASCmdlet<GetRASNotificationDefaultsProcModel, GetRASNotificationDefaultsProc> { }

    #endregion

    #region Set-RASNotificationDefaults

    /// <summary>
    /// Writes the notification defaults. Unlike the other Set and Remove notification cmdlets, it
    /// names no DefaultParameterSetName.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "RASNotificationDefaults", HelpUri = Help.SetRASNotificationDefaults)]
    public sealed class SetRASNotificationDefaultsCmdlet : RASCmdlet<SetRASNotificationDefaultsProcModel, SetRASNotificationDefaultsProc> 
    {
        /// <summary>
        /// Empty hook, so changing the defaults yields nothing through ReturnObj.
        /// </summary>
        protected override void ReturnObj(object model) { }
    }

    #endregion
}
