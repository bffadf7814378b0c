using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.VDIPoolProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{

    /// <summary>
    /// <para type="synopsis">Get VDI pool member.</para>
    /// <para type="description">Use this cmdlet to Get VDI pool member.</para>
    /// </summary>
    /// <now>v167</now>
    [Cmdlet(VerbsCommon.Get, "VDIPoolMember", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-VDIPoolMember", DefaultParameterSetName = "Id")]
    public class GetVDIPoolMemberCommand : RASCmdlet<GetVDIPoolMemberProcModel, GetVDIPoolMemberProc>
    {
    }
}
