/*
 * Defines Set-RASCertificate on RASCmdlet with SetCertificateProcModel and SetCertificateProc,
 * defaulting to the Name parameter set.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Processes.CertificateProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Set", "RASCertificate", DefaultParameterSetName = "Name", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Set-RASCertificate")]
    public class SetRASCertificateCommand : RASCmdlet<SetCertificateProcModel, SetCertificateProc>
    {
        /// <summary>
        /// The empty body replaces the base handling of the result model, so this cmdlet does
        /// nothing with it.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
