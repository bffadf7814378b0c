using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Exclude the IP addresses from the client's IP address.</para>
    /// <para type="description">Use this cmdlet to exclude the IP addresses from the client's IP addresses.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "2FAExcludeIPList", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Add-2FAExcludeIPList")]
    public class Add2FAExcludeIPListCommand : RASCmdlet<Add2FAExcludeIPListProcModel, Add2FAExcludeIPListProc>
    {
        /// <summary>
        /// Overrides the return of the output (will not return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
