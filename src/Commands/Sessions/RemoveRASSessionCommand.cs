using RASAdminEngine.Processes.RASSessionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Disconnect sessions.</para>
    /// <para type="description">Use this cmdlet to disconnect one or more sessions.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "RASSession", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-RASSession")]
    public class RemoveRASSessionCommand : Helpers.RASCmdlet<RemoveRASSessionProc>
    {
    }
}
