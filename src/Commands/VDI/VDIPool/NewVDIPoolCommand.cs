using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.VDIPoolProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Add a new VDI pool.</para>
    /// <para type="description">Use this cmdlet to add a new VDI pool.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.New, "VDIPool", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#New-VDIPool", DefaultParameterSetName = "Name")]
    [OutputType(typeof(VDIPool))]
    public class NewVDIPoolCommand : RASCmdlet<NewVDIPoolProcModel, NewVDIPoolProc>
    {

    }
}
