using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Exclude the IP addresses from the gateway's IP address.</para>
    /// <para type="description">Use this cmdlet to Exclude the IP addresses from the gateway's IP address.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "2FAExcludeGWIPList", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Add-2FAExcludeGWIPList")]
    public class Add2FAExcludeGWIPCommand : RASCmdlet<Add2FAExcludeGWIPProcModel, Add2FAExcludeGWIPProc>
    {
        /// <summary>
        /// Overrides the return of the output (will not return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
