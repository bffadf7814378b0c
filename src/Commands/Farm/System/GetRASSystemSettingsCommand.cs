using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Retrieve system settings.</para>
    /// <para type="description">Use this cmdlet to retrieve system settings.</para>
    /// <now>v168</now>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASSystemSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-RASSystemSettings")]
    [OutputType(typeof(RASSystemSettings))]
    public class GetRASSystemSettingsCommand : RASCmdlet<GetRASSystemSettingsProc>
    {

    }
}
