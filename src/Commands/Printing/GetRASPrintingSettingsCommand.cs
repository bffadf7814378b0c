using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Retrieve printing settings.</para>
    /// <para type="description">Use this cmdlet to retrieve printing settings.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASPrintingSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-RASPrintingSettings")]
    [OutputType(typeof(RASPrintingSettings))]
    public class GetRASPrintingSettingsCommand : RASCmdlet<GetRASPrintingSettingsProcModel, GetRASPrintingSettingsProc>
    {
    }
}
