using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Get the list of IP addresses from the client's IP address.</para>
    /// <para type="description">Use this cmdlet to get the list of IP addresses from the client's IP address.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "2FAExcludeIPList", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-2FAExcludeIPList")]
    [OutputType(typeof(AllowedIPs))]
    public class Get2FAExcludeIPListCommand : RASCmdlet<Get2FAExcludeIPListProcModel, Get2FAExcludeIPListProc>
    {
    }
}
