using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.VDIPoolProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Modify VDI pool properties.</para>
    /// <para type="description">Use this cmdlet to modify VDI pool properties.</para>
    /// </summary>
    /// <example>
    ///     <para>Set-VDIPool -Name "VDI Pool1" -NewName "VDI Pool 1"</para>
    ///     <para>Modifies properties of the "VDI Pool1".</para>
    /// </example>
    [Cmdlet(VerbsCommon.Set, "VDIPool", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-VDIPool", DefaultParameterSetName = "Name")]
    public class SetVDIPoolCommand : RASCmdlet<SetVDIPoolProcModel, SetVDIPoolProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }
    }
}
