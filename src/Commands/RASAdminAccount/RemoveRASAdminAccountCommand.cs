/*
 * Registers Remove-RASAdminAccount with ID_SET as the default parameter set, and runs through
 * RASCmdlet with RemoveRASAdminAccountProcModel and RemoveRASAdminAccountProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.RASAdminAccountProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Remove,
        "RASAdminAccount",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-RASAdminAccount")]
    public class RemoveRASAdminAccountCommand : RASCmdlet<RemoveRASAdminAccountProcModel, RemoveRASAdminAccountProc>
    {
        /// <summary>
        /// The empty body replaces the inherited ReturnObj, so this cmdlet does nothing with the
        /// model and declares no output type.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
