using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.VDIPoolProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Add a member to the VDI pool.</para>
    /// <para type="description">Use this cmdlet to add a member to the VDI pool.</para>
    /// </summary>
    /// <example>
    ///     <para>Add-VDIPoolMember -PoolName "VDI Pool1" -VMName "vmPC123.contoso.com"</para>
    ///     <para>Adds a VM "vmPC123.contoso.com" to the "VDI Pool1" pool.</para>
    /// </example>
    [Cmdlet(VerbsCommon.Add, "VDIPoolMember", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Add-VDIPoolMember", DefaultParameterSetName = "Id")]
    public class AddVDIPoolMemberCommand : RASCmdlet<AddVDIPoolMemberProcModel, AddVDIPoolMemberProc>
    {

    }
}
