/*
 * Defines Get-RDSession on RASCmdlet with GetRDSessionProcModel and GetRDSessionProc, defaulting
 * to the Source parameter set and declaring an RDSession array as output.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RDSessionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Get", "RDSession", DefaultParameterSetName = "Source", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Get-RDSession")]
    [OutputType(typeof(RDSession[]))]
    public class GetRDSessionCommand : RASCmdlet<GetRDSessionProcModel, GetRDSessionProc>
    {
    }
}
