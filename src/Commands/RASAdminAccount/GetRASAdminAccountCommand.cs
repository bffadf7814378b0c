/*
 * Registers the PowerShell cmdlet Get-RASAdminAccount and sets its default parameter set to
 * NAME_SET. All behaviour is inherited from RASCmdlet, which is bound here to
 * GetRASAdminAccountProcModel and GetRASAdminAccountProc, and RASAdminAccount is the declared
 * output type.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASAdminAccountProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsCommon.Get,
        "RASAdminAccount",
        DefaultParameterSetName = NAME_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-RASAdminAccount")]
    [OutputType(typeof(RASAdminAccount))]
    public class GetRASAdminAccountCommand : RASCmdlet<GetRASAdminAccountProcModel, GetRASAdminAccountProc>
    {
    }
}
