using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.VDIPoolProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Get VDI pool information.</para>
    /// <para type="description">Use this cmdlet to get information about a specified VDI pool or list all VDI pools.</para>
    /// </summary>
    /// <example>
    ///     <para>Get-VDIPool -Name "VDI Pool1"</para>
    ///     <para>Retrieves information about "VDI Pool1".</para>
    /// </example>
    /// <example>
    ///     <para>Get-VDIPool</para>
    ///     <para>Retrieves the full list of VDI pools.</para>
    /// </example>
    [Cmdlet(VerbsCommon.Get, "VDIPool", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-VDIPool", DefaultParameterSetName = "Name")]
    [OutputType(typeof(VDIPool))]
    public class GetVDIPoolCommand : RASCmdlet<GetVDIPoolProcModel, GetVDIPoolProc>
    {

    }
}
