using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.VDIPoolProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Remove a VDI pool.</para>
    /// <para type="description">Use this cmdlet to remove a VDI pool.</para>
    /// </summary>
    /// <example>
    ///     <para>Remove-VDIPool "VDI Pool1"</para>
    ///     <para>Removes the "VDI Pool1".</para>
    /// </example>
    [Cmdlet(VerbsCommon.Remove, "VDIPool", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-VDIPool", DefaultParameterSetName = "Id")]
    public class RemoveVDIPoolCommand : RASCmdlet<RemoveVDIPoolProcModel, RemoveVDIPoolProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model)
        {

        }

    }
}
