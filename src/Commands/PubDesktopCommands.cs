/*
 * Declares New, Get, Set and Remove cmdlets for published RDS desktops and published VDI desktops.
 * Each is a RASCmdlet subclass with no code beyond an optional empty ReturnObj. The Get and Remove
 * cmdlets of both desktop kinds share PubItemGetProcModel and PubItemRemoveProcModel from the
 * publishing namespace, so they bind the same parameters and differ only in the proc that runs.
 * New and Set use desktop-specific models.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PubDesktopProc;
using RASAdminEngine.Processes.PublishingProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    #region New-PubRDSDesktop

    /// <summary>
    /// Keeps the inherited ReturnObj and declares PubRDSDesktop as its output.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "PubRDSDesktop", HelpUri = Help.NewPubRDSDesktop)]
    [OutputType(typeof(PubRDSDesktop))]
    public class NewPubRDSDesktopCommand : RASCmdlet<NewPubRDSDesktopProcModel, NewPubRDSDesktopProc>
    {
    }

    #endregion

    #region Get-PubRDSDesktop

    /// <summary>
    /// Name is the default parameter set, so when the bound parameters do not settle the set, the
    /// desktop is looked up by name rather than by Id.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "PubRDSDesktop", DefaultParameterSetName = "Name", HelpUri = Help.GetPubRDSDesktop)]
    [OutputType(typeof(PubRDSDesktop))]
    public class GetPubRDSDesktopCommand : RASCmdlet<PubItemGetProcModel, GetPubRDSDesktopProc>
    {
    }

    #endregion

    #region Set-PubRDSDesktop

    [Cmdlet(VerbsCommon.Set, "PubRDSDesktop", DefaultParameterSetName = "Id", HelpUri = Help.SetPubRDSDesktop)]
    public class SetPubRDSDesktopCommand : RASCmdlet<SetPubRDSDesktopProcModel, SetPubRDSDesktopProc>
    {
        /// <summary>
        /// Empty hook: changing an RDS desktop outputs nothing from here.
        /// </summary>
        protected override void ReturnObj(object model) { }
    }

    #endregion

    #region Remove-PubRDSDesktop

    [Cmdlet(VerbsCommon.Remove, "PubRDSDesktop", DefaultParameterSetName = "Id", HelpUri = Help.RemovePubRDSDesktop)]
    public class RemovePubRDSDesktopCommand : RASCmdlet<PubItemRemoveProcModel, RemovePubRDSDesktopProc>
    {
        /// <summary>
        /// Empty hook: a removed RDS desktop has nothing to return.
        /// </summary>
        protected override void ReturnObj(object model) { }
    }

    #endregion

    #region New-PubVDIDesktop

    /// <summary>
    /// Declares PubVDIDesktop as its output and keeps the inherited ReturnObj, just as
    /// New-PubRDSDesktop does.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "PubVDIDesktop", HelpUri = Help.NewPubVDIDesktop)]
    [OutputType(typeof(PubVDIDesktop))]
    public class NewPubVDIDesktopCommand : RASCmdlet<NewPubVDIDesktopProcModel, NewPubVDIDesktopProc>
    {
    }

    #endregion

    #region Get-PubVDIDesktop

    /// <summary>
    /// Uses the same shared get model as Get-PubRDSDesktop; only GetPubVDIDesktopProc differs.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "PubVDIDesktop", DefaultParameterSetName = "Name", HelpUri = Help.GetPubVDIDesktop)]
    [OutputType(typeof(PubVDIDesktop))]
    public class GetPubVDIDesktopCommand : RASCmdlet<PubItemGetProcModel, GetPubVDIDesktopProc>
    {
    }

    #endregion

    #region Remove-PubVDIDesktop

    [Cmdlet(VerbsCommon.Remove, "PubVDIDesktop", DefaultParameterSetName = "Id", HelpUri = Help.RemovePubVDIDesktop)]
    public class RemovePubVDIDesktopCommand : RASCmdlet<PubItemRemoveProcModel, RemovePubVDIDesktopProc>
    {
        /// <summary>
        /// Empty hook, matching Remove-PubRDSDesktop.
        /// </summary>
        protected override void ReturnObj(object model) { }
    }

    #endregion

    #region Set-PubVDIDesktop

    [Cmdlet(VerbsCommon.Set, "PubVDIDesktop", DefaultParameterSetName = "Id", HelpUri = Help.SetPubVDIDesktop)]
    public class SetPubVDIDesktopCommand : RASCmdlet<SetPubVDIDesktopProcModel, SetPubVDIDesktopProc>
    {
        /// <summary>
        /// Empty hook, so changing a VDI desktop returns no object.
        /// </summary>
        protected override void ReturnObj(object model) { }
    }

    #endregion
}
