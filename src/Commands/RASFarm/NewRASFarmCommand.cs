/*
 * Defines the New-RASFarm cmdlet. It runs NewRASFarmProc with a NewRASFarmProcModel filled from
 * dynamic parameters, and its empty ReturnObj override keeps the result off the pipeline.
 */
using System.Management.Automation;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.FarmProc;

namespace PSAdmin.Commands
{
    /// <summary>
    /// PowerShell uses the "Server" parameter set when it cannot pick one from the bound
    /// parameters.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "RASFarm", DefaultParameterSetName = "Server", HelpUri = "https://docs.example/ras/v17/docs/en_US/RAS-v17-PowerShell-Guide/PSAdmin/index.html#New-RASFarm")]
    public class NewRASFarmCommand :
        RASCmdlet
        <
            NewRASFarmProcModel,
            NewRASFarmProc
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
