/*
 * Declares PowerShell cmdlets that list virtual machines and change their power state. Start,
 * Stop, Suspend and Restart share VMProc.VMPowerActionProcModel and differ only in the process
 * type, so a change to that one model alters all four.
 */
using System.Management.Automation;
using RASAdminEngine.Processes;
using PSAdmin.Helpers;
using PSAdmin.Attributes;

namespace PSAdmin.Commands
{
    /// <summary>
    /// Get-VM binds through the "SiteId" parameter set by default, while the power commands default
    /// to "Id". It is the only command in this file that declares an OutputType.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "VM", DefaultParameterSetName = "SiteId", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-VM")]
    [OutputType(typeof(VM))]
    public class GetVMCommand : RASCmdlet<VMProc.GetVMProcModel, VMProc.GetVMProc>
    {
    }


    /// <summary>
    /// Each power command overrides ReturnObj with an empty body, so nothing is done with the model
    /// there, unlike in Get-VM.
    /// </summary>
    [Cmdlet(VerbsLifecycle.Start, "VM", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Start-VM")]
    public class StartVMCommand : RASCmdlet<VMProc.VMPowerActionProcModel, VMProc.StartVMProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }


    [Cmdlet(VerbsLifecycle.Stop, "VM", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Stop-VM")]
    public class StopVMCommand : RASCmdlet<VMProc.VMPowerActionProcModel, VMProc.StopVMProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }


    [Cmdlet(VerbsLifecycle.Suspend, "VM", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Suspend-VM")]
    public class SuspendVMCommand : RASCmdlet<VMProc.VMPowerActionProcModel, VMProc.SuspendVMProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }


    [Cmdlet(VerbsLifecycle.Restart, "VM", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Restart-VM")]
    public class RestartVMCommand : RASCmdlet<VMProc.VMPowerActionProcModel, VMProc.RestartVMProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }
}
