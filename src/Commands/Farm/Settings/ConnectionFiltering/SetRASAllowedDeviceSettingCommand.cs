using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Change restrictions on incoming connection settings.</para>
    /// <para type="description">Use this cmdlet to change restrictions on incoming connection settings.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "RASAllowedDevicesSetting", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-RASAllowedDevicesSetting")]
    [OutputType(typeof(RASAllowedDevicesSetting))]
    public class SetRASAllowedDeviceSettingCommand : RASCmdlet<SetRASAllowedDeviceSettingProcModel, SetRASAllowedDeviceSettingProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
