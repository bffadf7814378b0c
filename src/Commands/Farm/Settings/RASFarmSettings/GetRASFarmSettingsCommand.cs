using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Retrieve information about RAS farm settings.</para>
    /// <para type="description">Use this cmdlet to retrieve information about RAS farm settings.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASFarmSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-RASFarmSettings")]
    [OutputType(typeof(RASFarmSettings))]
    public class GetRASFarmSettingsCommand : RASCmdlet<GetRASFarmSettingsProcModel, GetRASFarmSettingsProc>
    {
    }
}
