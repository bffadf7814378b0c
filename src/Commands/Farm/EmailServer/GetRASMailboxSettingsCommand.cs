using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASSettingsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Retrieve email server settings.</para>
    /// <para type="description">Use this cmdlet to retrieve email server settings.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RASMailboxSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-RASMailboxSettings")]
    [OutputType(typeof(RASMailboxSettings))]
    public class GetRASMailboxSettingsCommand : RASCmdlet<GetRASMailboxSettingsProc>
    {
    }
}
