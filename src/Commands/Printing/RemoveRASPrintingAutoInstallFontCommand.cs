using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Remove a font from the list of auto-installed fonts.</para>
    /// <para type="description">Use this cmdlet to remove a font from the list of auto-installed fonts.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "RASPrintingAutoInstallFont", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-RASPrintingAutoInstallFont")]
    public class RemoveRASPrintingAutoInstallFontCommand : RASCmdlet<RemoveRASPrintingFontProcModel, RemoveRASPrintingFontProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
