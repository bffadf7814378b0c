/*
 * Defines Add-2FAExcludeUserGroupList on RASCmdlet with Add2FAExcludeUserGroupListProcModel and
 * Add2FAExcludeUserGroupListProc, adding only an override for result handling.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Add, "2FAExcludeUserGroupList", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Add-2FAExcludeUserGroupList")]
    public class Add2FAExcludeUserGroupListCommand : RASCmdlet<Add2FAExcludeUserGroupListProcModel, Add2FAExcludeUserGroupListProc>
    {
        /// <summary>
        /// The empty body replaces the base handling of the result model, so this cmdlet does
        /// nothing with it.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
