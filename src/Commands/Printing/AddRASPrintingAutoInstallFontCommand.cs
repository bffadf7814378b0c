using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Add a font to the list of auto-installed fonts.</para>
    /// <para type="description">Use this cmdlet to add a font to the list of auto-installed fonts.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "RASPrintingAutoInstallFont", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Add-RASPrintingAutoInstallFont")]
    public class AddRASPrintingAutoInstallFontCommand : RASCmdlet<AddRASPrintingFontProcModel, AddRASPrintingFontProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
