/*
 * Registers Get-PubAppFileExt with ID_SET as the default parameter set, via RASCmdlet with
 * GetPubAppFileExtProcModel and GetPubAppFileExtProc. No output type is declared.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Get, "PubAppFileExt",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-PubAppFileExt")]
    public class GetPubAppFileExtCommand : RASCmdlet<GetPubAppFileExtProcModel, GetPubAppFileExtProc>
    {
    }
}
