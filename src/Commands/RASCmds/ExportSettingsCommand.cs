/*
 * Registers Invoke-ExportSettings with no default parameter set. It uses RASCmdlet with
 * InvokeExportSettProcModel and InvokeExportSettProc and declares string as its output type.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.RASCmdsProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsLifecycle.Invoke,
        "ExportSettings",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Invoke-ExportSettings")]
    [OutputType(typeof(string))]
    public class ExportSettingsCommand : RASCmdlet<InvokeExportSettProcModel, InvokeExportSettProc>
    {
    }
}
