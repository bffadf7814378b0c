/*
 * Declares the four RAS notification script cmdlets as sealed, empty subclasses of RASCmdlet, each
 * pairing a model with a proc. New and Get declare RASNotificationScript as their output and keep
 * the inherited ReturnObj, while Set and Remove override it with an empty body. Get defaults to
 * the Name parameter set and Set and Remove default to Id; PowerShell uses that set when the bound
 * parameters fit more than one.
 */
using RASAdminEngine.Processes.NotificationScriptProc;
using RASAdminEngine.Core.OutputModels;
using PSAdmin.Helpers;
using System.Management.Automation;
using System.Collections.Generic;

namespace PSAdmin.Commands
{
    #region New-RASNotificationScript

    /// <summary>
    /// Create a new RAS notification script.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "RASNotificationScript", DefaultParameterSetName = "default", 
        HelpUri = Help.NewRASNotificationScript)]
    [OutputType(typeof(RASNotificationScript))]
    public sealed class NewRASNotificationScript : RASCmdlet<NewRASNotificationScriptProcModel, NewRASNotificationScriptProc> { }

    #endregion

    #region Get-RASNotificationScript

    /// <summary>
    /// Get the specified RAS notification script.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASNotificationScript", DefaultParameterSetName = "Name", 
        HelpUri = Help.GetRASNotificationScript)]
    [OutputType(typeof(RASNotificationScript))]
    public sealed class GetRASNotificationScript : RASCmdlet<GetRASNotificationScriptProcModel, GetRASNotificationScriptProc> { }

    #endregion

    #region Set-RASNotificationScript

    /// <summary>
    /// Set the specified RAS notification script.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "RASNotificationScript", DefaultParameterSetName = "Id", 
        HelpUri = Help.SetRASNotificationScript)]
    public sealed class SetRASNotificationScript : RASCmdlet<SetRASNotificationScriptProcModel, SetRASNotificationScriptProc> 
    {
        /// <summary>
        /// Empty, so the updated script is not passed anywhere from this hook and
        /// Set-RASNotificationScript returns no object through it.
        /// </summary>
        protected override void ReturnObj(object model) { }
    }

    #endregion

    #region Remove-RASNotificationScript

    /// <summary>
    /// Remove a RAS notification script.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "RASNotificationScript", DefaultParameterSetName = "Id", 
        HelpUri = Help.RemoveRASNotificationScript)]
    public sealed class RemoveRASNotificationScript : RASCmdlet<RemoveRASNotificationScriptProcModel, RemoveRASNotificationScriptProc> 
    {
        /// <summary>
        /// Empty: a removed script leaves no object to return through ReturnObj.
        /// </summary>
        protected override void ReturnObj(object model) { }
    }

    #endregion
}
