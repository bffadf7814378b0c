/*
 * Registers Invoke-PubItemCmd from class InvokePubItemCmd, with ID_SET as the default parameter
 * set, using RASCmdlet with InvokePubItemProcModel and InvokePubItemProc.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Processes.PublishingProc;

namespace PSAdmin.Commands
{
    [Cmdlet(
        VerbsLifecycle.Invoke,
        "PubItemCmd",
        DefaultParameterSetName = ID_SET,
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Invoke-PubItemCmd")]
    public class InvokePubItemCmd : RASCmdlet<InvokePubItemProcModel, InvokePubItemProc>
    {
        /// <summary>
        /// The empty ReturnObj override leaves the model unused.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
