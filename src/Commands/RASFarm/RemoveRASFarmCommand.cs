/*
 * Defines the Remove-RASFarm cmdlet. It runs RemoveRASFarmProc with a RemoveRASFarmProcModel
 * filled from dynamic parameters, and its empty ReturnObj override keeps the result off the
 * pipeline.
 */
using System.Management.Automation;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.FarmProc;

namespace PSAdmin.Commands
{
    /// <summary>
    /// PowerShell uses the "NoCreds" parameter set when it cannot pick one from the bound
    /// parameters.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "RASFarm", DefaultParameterSetName = "NoCreds", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#Remove-RASFarm")]
    public class RemoveRASFarmCommand :
        RASCmdlet
        <
            RemoveRASFarmProcModel,
            RemoveRASFarmProc
        >
    {
        /// <summary>
        /// Override base class behavior
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }
}
