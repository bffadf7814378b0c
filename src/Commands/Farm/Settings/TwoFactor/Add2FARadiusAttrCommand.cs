using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Merge the radius attributes with another list of radius attributes.</para>
    /// <para type="description">Use this cmdlet to merge the radius attributes.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "2FARadiusAttribute", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Add-2FARadiusAttribute")]
    public class Add2FARadiusAttrCommand : RASCmdlet<Add2FARadiusAttrProcModel, Add2FARadiusAttrProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
