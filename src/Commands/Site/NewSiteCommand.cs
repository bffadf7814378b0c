using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.SiteProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Add a new site to the farm.</para>
    /// <para type="description">Use this cmdlet to add a new site to the farm.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.New, "Site", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#New-Site", DefaultParameterSetName = "Server")]
    [OutputType(typeof(Site))]
    public class NewSiteCommand : RASCmdlet<NewSiteProcModel, NewSiteProc>
    {

    }
}
