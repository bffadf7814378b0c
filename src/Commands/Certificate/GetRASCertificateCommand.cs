/*
 * Defines the Get-RASCertificate cmdlet with no members of its own: RASCmdlet does the work with
 * GetCertificateProcModel and GetCertificateProc, using the Name parameter set by default and
 * declaring Certificate output.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.CertificateProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Get", "RASCertificate", DefaultParameterSetName = "Name", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Get-RASCertificate")]
    [OutputType(typeof(Certificate))]
    public class GetRASCertificateCommand : RASCmdlet<GetCertificateProcModel, GetCertificateProc>
    {
    }
}
