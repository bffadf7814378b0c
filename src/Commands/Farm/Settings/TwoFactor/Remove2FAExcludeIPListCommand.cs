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
    [Cmdlet(VerbsCommon.Remove, "2FAExcludeIPList", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-2FAExcludeIPList")]
    public class Remove2FAExcludeIPListCommand : RASCmdlet<Remove2FAExcludeIPListProcModel, Remove2FAExcludeIPListProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
