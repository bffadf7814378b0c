using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Retrieve a list of auto installed fonts.</para>
    /// <para type="description">Use this cmdlet to retrieve a list of auto installed fonts.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASPrintingAutoInstallFont", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-RASPrintingAutoInstallFont")]
    [OutputType(typeof(string[]))]
    public class GetRASPrintingAutoInstallFontCommand : RASCmdlet<GetRASPrintingFontProcModel, GetRASPrintingFontProc>
    {
    }
}
