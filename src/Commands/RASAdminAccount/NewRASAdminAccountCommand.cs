/*
 * Registers New-RASAdminAccount with no default parameter set. Behaviour comes entirely from
 * RASCmdlet, paired with NewRASAdminAccountProcModel and NewRASAdminAccountProc, and
 * RASAdminAccount is the declared output type.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Core.OutputModels;

using RASAdminEngine.Processes.RASAdminAccountProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.New,
        "RASAdminAccount",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#New-RASAdminAccount")]
    [OutputType(typeof(RASAdminAccount))]
    public class NewRASAdminAccountCommand : RASCmdlet<NewRASAdminAccountProcModel, NewRASAdminAccountProc>
    {
    }
}
