/*
 * Registers Set-RASAdminAccount with NAME_SET as the default parameter set. All processing is
 * delegated to RASCmdlet, bound to SetRASAdminAccountProcModel and SetRASAdminAccountProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.RASAdminAccountProc;

namespace PSAdmin.Commands
{
    /// <summary>
    /// Modifies the acceptable credentials for the RAS Console Shell.
    /// </summary>
    [Cmdlet(
        VerbsCommon.Set,
        "RASAdminAccount",
        DefaultParameterSetName = NAME_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-RASAdminAccount")]
    public class SetRASAdminAccountCommand : RASCmdlet<SetRASAdminAccountProcModel, SetRASAdminAccountProc>
    {
        /// <summary>
        /// The empty body replaces the inherited ReturnObj, so the model passed in is not acted on
        /// by this method.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
