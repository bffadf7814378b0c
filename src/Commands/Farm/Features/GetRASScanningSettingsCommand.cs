using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Retrieve scanning settings.</para>
    /// <para type="description">Use this cmdlet to retrieve scanning settings.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASScanningSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-RASScanningSettings")]
    [OutputType(typeof(RASScanningSettings))]
    public class GetRASScanningSettingsCommand : RASCmdlet<GetRASScanningSettingsProcModel, GetRASScanningSettingsProc>
    {
    }
}
