/*
 * Defines Invoke-RASAdminSessionCmd on RASCmdlet with InvokeRASAdminSessionProcModel and
 * InvokeRASAdminSessionProc, keeping the base result handling but declaring no output type.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASAdminSessionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Invoke", "RASAdminSessionCmd", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Invoke-RASAdminSessionCmd")]
    public class InvokeRASAdminSessionCommand : RASCmdlet<InvokeRASAdminSessionProcModel, InvokeRASAdminSessionProc>
    {
    }
}
