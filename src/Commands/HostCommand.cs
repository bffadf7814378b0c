/*
 * Declares PowerShell cmdlets for VDI hosts, for host status, and for session and process commands
 * run on a VDI host. Each class only pairs a model type with a process type through RASCmdlet. The
 * Remove, Set and Invoke commands override ReturnObj with an empty body, while New-VDIHost,
 * Get-VDIHost and Get-VDIHostStatus keep the base version.
 */
using System.Management.Automation;
using RASAdminEngine.Processes;
using PSAdmin.Helpers;
using PSAdmin.Attributes;

namespace PSAdmin.Commands
{
    #region VDIHost
    /// <summary>
    /// New-VDIHost defaults to the "Server" parameter set, as do Get-VDIHost, Set-VDIHost and
    /// Get-VDIHostStatus, while Remove-VDIHost defaults to "Id".
    /// </summary>
    [Cmdlet(VerbsCommon.New, "VDIHost", DefaultParameterSetName = "Server", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#New-VDIHost")]
    [OutputType(typeof(VDIHost))]
    public class NewVDIHostCommand : RASCmdlet<VDIHostProc.NewVDIHostProcModel, VDIHostProc.NewVDIHostProc>
    {
    }


    [Cmdlet(VerbsCommon.Remove, "VDIHost", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-VDIHost")]
    public class RemoveVDIHostCommand : RASCmdlet<VDIHostProc.RemoveVDIHostProcModel, VDIHostProc.RemoveVDIHostProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }


    [Cmdlet(VerbsCommon.Get, "VDIHost", DefaultParameterSetName = "Server", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-VDIHost")]
    [OutputType(typeof(VDIHost))]
    public class GetVDIHostCommand : RASCmdlet<VDIHostProc.GetVDIHostProcModel, VDIHostProc.GetVDIHostProc>
    {
    }

    [Cmdlet(VerbsCommon.Set, "VDIHost", DefaultParameterSetName = "Server", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-VDIHost")]
    public class SetVDIHostCommand : RASCmdlet<VDIHostProc.SetVDIHostProcModel, VDIHostProc.SetVDIHostProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }
    #endregion

    #region VDIHostSystemInfo
    /// <summary>
    /// The three OutputType attributes list each type PowerShell may report as output of this
    /// cmdlet. They are metadata for help and tab completion, not a check on what is actually
    /// written.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "VDIHostStatus", DefaultParameterSetName = "Server", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-VDIHostStatus")]
    [OutputType(typeof(RASAdminEngine.Core.OutputModels.VDIHostSysInfo))]
    [OutputType(typeof(RASAdminEngine.Core.OutputModels.VDIHostSysInfoGuest))]
    [OutputType(typeof(RASAdminEngine.Core.OutputModels.VDIHostSysInfoGuestApp))]
    public class GetVDIHostStatusCommand : RASCmdlet<VDIHostProc.GetVDIHostStatusProcModel, VDIHostProc.GetVDIHostStatusProc>
    {
    }
    #endregion

    #region VDIHostCommands
    /// <summary>
    /// The cmdlet name comes from the attribute, Invoke-VDISessionCmd, not from the class name.
    /// Both Invoke commands default to the "VDIId" parameter set.
    /// </summary>
    [Cmdlet(VerbsLifecycle.Invoke, "VDISessionCmd", DefaultParameterSetName = "VDIId", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Invoke-VDISessionCmd")]
    public class InvokeVDISessionCmd : RASCmdlet<VDIHostProc.InvokeVDISessionProcModel, VDIHostProc.InvokeVDISessionProc>
    {
        /// <summary>
        /// With this empty override, nothing is done with the model passed to ReturnObj.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }

    [Cmdlet(VerbsLifecycle.Invoke, "VDIProcessCmd", DefaultParameterSetName = "VDIId", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Invoke-VDIProcessCmd")]
    public class InvokeVDIProcessCommand : RASCmdlet<VDIHostProc.InvokeVDIProcessProcModel, VDIHostProc.InvokeVDIProcessProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }
    #endregion
}
