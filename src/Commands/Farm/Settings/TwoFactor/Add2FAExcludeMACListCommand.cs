using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Exclude Mac addresses.</para>
    /// <para type="description">Use this cmdlet to exclude the Mac addresses.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "2FAExcludeMACList", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Add-2FAExcludeMACList")]
    public class Add2FAExcludeMACListCommand : RASCmdlet<Add2FAExcludeMACListProcModel, Add2FAExcludeMACListProc>
    {
        /// <summary>
        /// Overrides the return of the output (will not return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
