using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Retrieve information about current turbo settings.</para>
    /// <para type="description">Use this cmdlet to retrieve information about current turbo settings.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASTurboSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-RASTurboSettings")]
    [OutputType(typeof(RASTurboSettings))]
    public class GetRASTurboSettingsCommand : RASCmdlet<GetRASTurboSettingsProc>
    {
    }
}
