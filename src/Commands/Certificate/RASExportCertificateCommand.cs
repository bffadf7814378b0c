/*
 * Exposes InvokeRASExportCertificateProc as the cmdlet Invoke-RASExportCertificate, a name taken
 * from the Cmdlet attribute rather than the class name, with Name as default parameter set and
 * string declared as output.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.CertificateProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Invoke", "RASExportCertificate", DefaultParameterSetName = "Name", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Invoke-RASExportCertificate")]
    [OutputType(typeof(string))]
    public class RASExportCertificateCommand : RASCmdlet<InvokeExportCertificateProcModel, InvokeRASExportCertificateProc>
    {
    }
}
