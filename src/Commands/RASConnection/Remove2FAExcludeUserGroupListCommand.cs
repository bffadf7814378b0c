/*
 * Defines Remove-2FAExcludeUserGroupList on RASCmdlet with Remove2FAExcludeUserGroupListProcModel
 * and Remove2FAExcludeUserGroupListProc, overriding only result handling.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Remove", "2FAExcludeUserGroupList", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Remove-2FAExcludeUserGroupList")]
    public class Remove2FAExcludeUserGroupListCommand : RASCmdlet<Remove2FAExcludeUserGroupListProcModel, Remove2FAExcludeUserGroupListProc>
    {
        /// <summary>
        /// The empty override discards the result model instead of using the base handling.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
