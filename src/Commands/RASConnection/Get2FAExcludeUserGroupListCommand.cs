/*
 * Defines Get-2FAExcludeUserGroupList with no members of its own, relying on RASCmdlet with
 * Get2FAExcludeUserGroupListProcModel and Get2FAExcludeUserGroupListProc, and declares List of
 * UserFilter as output.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Collections.Generic;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    [Cmdlet("Get", "2FAExcludeUserGroupList", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Get-2FAExcludeUserGroupList")]
    [OutputType(typeof(List<UserFilter>))]
    public class Get2FAExcludeUserGroupListCommand : RASCmdlet<Get2FAExcludeUserGroupListProcModel, Get2FAExcludeUserGroupListProc>
    {
    }
}
