using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Exclude the IP addresses from the Gateway's gateway IP Address.</para>
    /// <para type="description">Use this cmdlet to exclude the IP addresses from the Gateway's gateway IP Address.</para>
    /// <now>v167</now>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "2FAExcludeGWIPList", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-2FAExcludeGWIPList")]
    public class Remove2FAExcludeGWIPCommand : RASCmdlet<Remove2FAExcludeGWIPProcModel, Remove2FAExcludeGWIPProc>
    {
        /// <summary>
        /// Overrides the return of the output (will not return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
