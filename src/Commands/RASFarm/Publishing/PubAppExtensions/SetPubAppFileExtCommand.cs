/*
 * Registers Set-PubAppFileExt with ID_SET as the default parameter set, built on RASCmdlet with
 * SetPubAppFileExtProcModel and SetPubAppFileExtProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Set, "PubAppFileExt",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-PubAppFileExt")]
    public class SetPubAppFileExtCommand : RASCmdlet<SetPubAppFileExtProcModel, SetPubAppFileExtProc>
    {
        /// <summary>
        /// The empty ReturnObj override means the model is not used.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
