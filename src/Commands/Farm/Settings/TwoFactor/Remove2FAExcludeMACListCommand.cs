using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Remove the Mac addresses from the exclusion list.</para>
    /// <para type="description">Use this cmdlet to Remove the Mac addresses from the exclusion list.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "2FAExcludeMACList", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-2FAExcludeMACList")]
    public class Remove2FAExcludeMACListCommand : RASCmdlet<Remove2FAExcludeMACListProcModel, Remove2FAExcludeMACListProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
