using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Get a list of the radius attributes.</para>
    /// <para type="description">Use this cmdlet to Get a list of the radius attributes.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "2FARadiusAttribute", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-2FARadiusAttribute")]
    [OutputType(typeof(RadiusAttrInfo[]))]
    public class Get2FARadiusAttrCommand : RASCmdlet<Get2FARadiusAttrProcModel, Get2FARadiusAttrProc>
    {
    }
}
