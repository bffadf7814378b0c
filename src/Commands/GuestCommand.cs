/*
 * Declares the PowerShell cmdlets for VDI guests, VDI settings, persistent guests and guest
 * default settings. Every class body is either empty or holds only an empty ReturnObj override, so
 * the behaviour comes from RASCmdlet and the process named in its second type argument. The Get
 * commands for settings, persistent guests and default settings share one model type,
 * VDIGuestProc.GetVDIProcModel. Each New, Remove and Set command has a model of its own.
 */
using System.Management.Automation;
using RASAdminEngine.Processes;
using PSAdmin.Helpers;
using PSAdmin.Attributes;

namespace PSAdmin.Commands
{
    #region VDIGuest
    /// <summary>
    /// DefaultParameterSetName makes PowerShell bind through the "Id" set when the supplied
    /// arguments fit more than one parameter set.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "VDIGuest", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#New-VDIGuest")]
    [OutputType(typeof(VDIGuest))]
    public class NewVDIGuestCommand : RASCmdlet<VDIGuestProc.NewVDIGuestProcModel, VDIGuestProc.NewVDIGuestProc>
    {
    }
    
    [Cmdlet(VerbsCommon.Remove, "VDIGuest", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-VDIGuest")]
    public class RemoveVDIGuestCommand : RASCmdlet<VDIGuestProc.RemoveVDIGuestProcModel, VDIGuestProc.RemoveVDIGuestProc>
    {
        /// <summary>
        /// Because ReturnObj is overridden with an empty body, Remove-VDIGuest does nothing with
        /// the model at this step. New-VDIGuest and Get-VDIGuest keep the base implementation.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }

    [Cmdlet(VerbsCommon.Get, "VDIGuest", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-VDIGuest")]
    [OutputType(typeof(VDIGuest))]
    public class GetVDIGuestCommand : RASCmdlet<VDIGuestProc.GetVDIGuestProcModel, VDIGuestProc.GetVDIGuestProc>
    {
    }

    [Cmdlet(VerbsCommon.Set, "VDIGuest", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-VDIGuest")]
    public class SetVDIGuestCommand : RASCmdlet<VDIGuestProc.SetVDIGuestProcModel, VDIGuestProc.SetVDIGuestProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }
    #endregion

    #region VDISettings
    /// <summary>
    /// GetVDIProcModel is reused here, by the persistent-guest and default-settings Get commands,
    /// and by Get-VDITemplateSettings, so a change to that model changes the parameters of all
    /// four.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "VDISettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-VDISettings")]
    [OutputType(typeof(VDISettings))]
    public class GetVDISettingsCommand : RASCmdlet<VDIGuestProc.GetVDIProcModel, VDIGuestProc.GetVDISettingsProc>
    {
    }


    [Cmdlet(VerbsCommon.Set, "VDISettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-VDISettings")]
    public class SetVDISettingsCommand : RASCmdlet<VDIGuestProc.SetVDISettingsProcModel, VDIGuestProc.SetVDISettingsProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }
    #endregion

    #region VDIPersistentGuest
    [Cmdlet(VerbsCommon.Get, "VDIPersistentGuest", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-VDIPersistentGuest")]
    [OutputType(typeof(VDIPersistentGuest))]
    public class GetVDIPersistentGuestCommand : RASCmdlet<VDIGuestProc.GetVDIProcModel, VDIGuestProc.GetVDIPersistentGuestProc>
    {
    }


    [Cmdlet(VerbsCommon.Remove, "VDIPersistentGuest", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-VDIPersistentGuest")]
    public class RemoveVDIPersistentGuestCommand : RASCmdlet<VDIGuestProc.RemoveVDIPersistentGuestProcModel, VDIGuestProc.RemoveVDIPersistentGuestProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }


    /// <summary>
    /// Unlike the other Set commands in this file, this one keeps the base ReturnObj and binds to
    /// the "User" parameter set by default.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "VDIPersistentGuest", DefaultParameterSetName = "User", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-VDIPersistentGuest")]
    public class SetVDIPersistentGuestCommand : RASCmdlet<VDIGuestProc.SetVDIPersistentGuestProcModel, VDIGuestProc.SetVDIPersistentGuestProc>
    {
    }
    #endregion

    #region VDIGuestDefSett
    /// <summary>
    /// The class name shortens the noun, but PowerShell exposes the cmdlet as
    /// Get-VDIGuestDefaultSettings, the name given in the Cmdlet attribute.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "VDIGuestDefaultSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-VDIGuestDefaultSettings")]
    [OutputType(typeof(RASAdminEngine.Core.OutputModels.VDIGuestDefaultSettings))]
    public class GetVDIGuestDefSettCommand : RASCmdlet<VDIGuestProc.GetVDIProcModel, VDIGuestProc.GetVDIGuestDefSettProc>
    {
    }


    [Cmdlet(VerbsCommon.Set, "VDIGuestDefaultSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-VDIGuestDefaultSettings")]
    public class SetVDIGuestDefSettCommand : RASCmdlet<VDIGuestProc.SetVDIGuestDefSettProcModel, VDIGuestProc.SetVDIGuestDefSettProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }
    #endregion
}
