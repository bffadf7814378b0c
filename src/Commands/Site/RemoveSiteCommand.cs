using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.SiteProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Remove a site from the farm.</para>
    /// <para type="description">Use this cmdlet to remove a site from the farm.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "Site", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-Site", DefaultParameterSetName = "Id")]
    public class RemoveSiteCommand : RASCmdlet<RemoveSiteProcModel, RemoveSiteProc>
    {
        /// <summary>
        /// Overrides the process return function (will not return any output)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) {
            
        }

    }
}
