using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Get the list of IP addresses from the Gateway's gateway IP Address.</para>
    /// <para type="description">Use this cmdlet to get the list of IP addresses from the Gateway's gateway IP Address.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "2FAExcludeGWIPList", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-2FAExcludeGWIPList")]
    [OutputType(typeof(string[]))]
    public class Get2FAExcludeGWIPListCommand : RASCmdlet<Get2FAExcludeGWIPProcModel, Get2FAExcludeGWIPProc>
    {
    }
}
