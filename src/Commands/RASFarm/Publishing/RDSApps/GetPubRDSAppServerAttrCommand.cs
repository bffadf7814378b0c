/*
 * Registers Get-PubRDSAppServerAttr with ID_SET as the default parameter set, as a sealed class
 * over RASCmdlet with GetPubRDSAppServerAttrProcModel and GetPubRDSAppServerAttrProc. The declared
 * output type is an array of PubAppAttr.
 */
using System.Management.Automation;

using PSAdmin.Helpers;

using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PubAppProc;

namespace PSAdmin.Commands
{
    [Cmdlet(VerbsCommon.Get, "PubRDSAppServerAttr",
        HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-PubRDSAppServerAttr",
        DefaultParameterSetName = ID_SET)]
    [OutputType(typeof(PubAppAttr[]))]
    public sealed class GetPubRDSAppServerAttrCommand : RASCmdlet<GetPubRDSAppServerAttrProcModel, GetPubRDSAppServerAttrProc>
    {
    }
}
