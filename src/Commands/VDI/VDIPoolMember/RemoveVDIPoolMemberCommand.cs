using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.VDIPoolProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Remove a VDI pool member.</para>
    /// <para type="description">Use this cmdlet to remove a VDI pool member.</para>
    /// </summary>
    /// <example>
    ///     <para>Remove-VDIPoolMember -PoolName "VDI Pool1" -VMName "vmPC123.contoso.com"</para>
    ///     <para>Removes the machine "vmPC123.contoso.com" from the "VDI Pool1" pool.</para>
    /// </example>
    [Cmdlet(VerbsCommon.Remove, "VDIPoolMember", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-VDIPoolMember", DefaultParameterSetName = "Id")]
    public class RemoveVDIPoolMemberCommand : RASCmdlet<RemoveVDIPoolMemberProcModel, VDIPoolMemberProc>
    {
        /// <summary>
        /// overrides the return of the function (will do no return anything)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) { }

    }
}
