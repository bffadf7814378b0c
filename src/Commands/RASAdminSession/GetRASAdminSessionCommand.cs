/*
 * Defines Get-RASAdminSession on the one-type-argument RASCmdlet form, given only
 * GetRASAdminSessionProc and no process model type, and declares RASAdminSession output.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASAdminSessionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Get", "RASAdminSession", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Get-RASAdminSession")]
    [OutputType(typeof(RASAdminSession))]
    public class GetRASAdminSessionCommand : RASCmdlet<GetRASAdminSessionProc>
    {
    }
}
