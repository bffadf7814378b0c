using PSAdmin.Attributes;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.SiteProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Get the site status.</para>
    /// <para type="description">Use this cmdlet to retrieve information about the site status.</para>
    /// </summary>
    /// <example>
    ///     <para>Get-SiteStatus "SiteA"</para>
    ///     <para>Retrieves status information about the "SiteA".</para>
    /// </example>
    [Cmdlet(VerbsCommon.Get, "SiteStatus", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-SiteStatus", DefaultParameterSetName = "Name")]
    [OutputType(typeof(SiteSysInfo))]
    public class GetSiteStatusCommand : RASCmdlet<GetSiteStatusProcModel, GetSiteStatusProc>
    {
    }
}
