/*
 * Defines Remove-RASCertificate on the RASCmdlet base with RemoveCertificateProcModel and
 * RemoveCertificateProc, defaulting to the Name parameter set.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Processes.CertificateProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Remove", "RASCertificate", DefaultParameterSetName = "Name", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Remove-RASCertificate")]
    public class RemoveRASCertificateCommand : RASCmdlet<RemoveCertificateProcModel, RemoveCertificateProc>
    {
        /// <summary>
        /// The empty override replaces the base handling of the result model, so nothing is done
        /// with it; no OutputType is declared either.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
