using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.SiteProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Get a site.</para>
    /// <para type="description">Use this cmdlet to retrieve information about a specified site.</para>
    /// </summary>
    /// <example>
    ///     <para>Get-Site "SiteA"</para>
    ///     <para>Retrieves information about the "SiteA".</para>
    /// </example>
    [Cmdlet(VerbsCommon.Get, "Site", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-Site", DefaultParameterSetName = "Name")]
    [OutputType(typeof(Site))]
    public class GetSiteCommand : RASCmdlet<GetSiteProcModel, GetSiteProc>
    {

    }
}
