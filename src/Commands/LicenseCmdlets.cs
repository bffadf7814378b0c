using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASCmdsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Activates a license.</para>
    /// <para type="description">The Invoke-LicenseActivate cmdlet activates a license automatically.A computer must be connected to the Internet to activate online.</para>
    /// </summary>
    [Cmdlet(VerbsLifecycle.Invoke, Constants.LicenseActivateCommandName, HelpUri = Constants.LicenseActivateHelpUri)]
    public class InvokeLicenseActivateCommand : RASCmdlet<InvokeLicActivateProcModel, InvokeLicActivateProc>
    {
        /// <summary>
        /// Empty override: the activation result is never written to the pipeline. This matches the
        /// cmdlet declaring no OutputType, so callers get no objects back.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                // The model is never read, so no cast is attempted and any type handed in is
                // accepted.
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Deactivates a license.</para>
    /// </summary>
    [Cmdlet(VerbsLifecycle.Invoke, Constants.LicenseDeactivateCommandName, HelpUri = Constants.LicenseDeactivateHelpUri)]
    public class InvokeLicenseDeactivateCommand : RASCmdlet<InvokeLicDeactivateProcModel, InvokeLicDeactivateProc>
    {
        /// <summary>
        /// Deactivation mirrors activation: the model is discarded and the cmdlet emits nothing.
        /// </summary>
        protected override void ReturnObj(object model)
        {
                return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Displays information about a license.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, Constants.LicenseInfoCommandName, HelpUri = Constants.LicenseInfoHelpUri)]
    [OutputType(typeof(RASLicense))]
    public class GetLicenseInfoCommand : RASCmdlet<GetLicenseDetailsProc>
    {
    }
}
