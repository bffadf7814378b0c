using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Remove radius attributes.</para>
    /// <para type="description">Use this cmdlet to remove a list of radius attributes.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "2FARadiusAttribute", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-2FARadiusAttribute")]
    public class Remove2FARadiusAttrCommand : RASCmdlet<Remove2FARadiusAttrProcModel, Remove2FARadiusAttrProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
