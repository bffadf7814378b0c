using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Retrieve restrictions on incoming connection settings.</para>
    /// <para type="description">Use this cmdlet to retrieve restrictions on incoming connection settings.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASAllowedDevicesSetting", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-RASAllowedDevicesSetting")]
    [OutputType(typeof(RASAllowedDevicesSetting))]
    public class GetRASAllowedDevicesSettingCommand : RASCmdlet<GetRASAllowedDevicesSettingProcModel, GetRASAllowedDevicesSettingProc>
    {
    }
}
