using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.SiteProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Change site properties.</para>
    /// <para type="description">Use this cmdlet to change site properties.</para>
    /// </summary>
    /// <example>
    ///     <para>Set-Site "SiteA" -NewName "SiteAA"</para>
    ///     <para>Renames the "SiteA" to "SiteAA".</para>
    /// </example>
    [Cmdlet(VerbsCommon.Set, "Site", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-Site", DefaultParameterSetName = "Name")]
    public class SetSiteCommand : RASCmdlet<SetSiteProcModel, SetSiteProc>
    {
        /// <summary>
        /// Overides the dynamic function execution (will not return any output)
        /// </summary>
        /// <param name="model"></param>
        protected override void ReturnObj(object model) {
            
        }

    }
}
