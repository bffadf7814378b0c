/*
 * Defines New-RASCertificate only through its attributes and the RASCmdlet base, paired with
 * NewCertificateProcModel and NewCertificateProc, defaulting to the GenerateSelfSigned parameter
 * set and declaring Certificate output.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.CertificateProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("New", "RASCertificate", DefaultParameterSetName = "GenerateSelfSigned", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#New-RASCertificate")]
    [OutputType(typeof(Certificate))]
    public class NewRASCertificateCommand : RASCmdlet<NewCertificateProcModel, NewCertificateProc>
    {
    }
}
