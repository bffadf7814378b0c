using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Retrieve user authentication settings.</para>
    /// <para type="description">Use this cmdlet to retrieve user authentication settings.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASAuthSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-RASAuthSettings")]
    [CmdletAlias("Get", "RASAuthSetting")]
    [OutputType(typeof(RASAuthSettings))]
    public class GetRASAuthSettingsCommand : RASCmdlet<GetRASAuthSettingsProcModel, GetRASAuthSettingsProc>
    {
    }
}
