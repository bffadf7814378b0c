/*
 * Declares PowerShell cmdlets for VDI templates, their license keys, template commands and
 * template settings. Each is a RASCmdlet subclass that names a parameter model and a process and
 * adds no logic. Get-VDITemplateSettings takes its model type from VDIGuestProc rather than
 * VDITemplateProc, so its parameters follow the guest Get model. The Remove, Set, Add and Invoke
 * commands override ReturnObj with an empty body, while the New and Get commands keep the base
 * version.
 */
using System.Management.Automation;
using RASAdminEngine.Processes;
using PSAdmin.Helpers;
using PSAdmin.Attributes;

namespace PSAdmin.Commands
{
    #region VDITemplate
    /// <summary>
    /// New-VDITemplate defaults to the "Id" parameter set, whereas Get-VDITemplate and
    /// Set-VDITemplate default to "Name".
    /// </summary>
    [Cmdlet(VerbsCommon.New, "VDITemplate", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#New-VDITemplate")]
    [OutputType(typeof(VDITemplate))]
    public class NewVDITemplateCommand : RASCmdlet<VDITemplateProc.NewVDITemplateProcModel, VDITemplateProc.NewVDITemplateProc>
    {
    }


    [Cmdlet(VerbsCommon.Get, "VDITemplate", DefaultParameterSetName = "Name", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-VDITemplate")]
    [OutputType(typeof(VDITemplate))]
    public class GetVDITemplateCommand : RASCmdlet<VDITemplateProc.GetVDITemplateProcModel, VDITemplateProc.GetVDITemplateProc>
    {
    }


    [Cmdlet(VerbsCommon.Remove, "VDITemplate", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-VDITemplate")]
    public class RemoveVDITemplateCommand : RASCmdlet<VDITemplateProc.RemoveVDITemplateProcModel, VDITemplateProc.RemoveVDITemplateProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }


    [Cmdlet(VerbsCommon.Set, "VDITemplate", DefaultParameterSetName = "Name", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-VDITemplate")]
    public class SetVDITemplateCommand : RASCmdlet<VDITemplateProc.SetVDITemplateProcModel, VDITemplateProc.SetVDITemplateProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }


    /// <summary>
    /// Add-, Get- and Remove-VDITemplateLicenseKey each have their own model type, and all three
    /// default to the "Id" parameter set.
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "VDITemplateLicenseKey", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Add-VDITemplateLicenseKey")]
    public class AddVDITemplateLicenseKeyCommand : RASCmdlet<VDITemplateProc.AddVDITemplateLicenseKeyProcModel, VDITemplateProc.AddVDITemplateLicenseKeyProc>
    {
        /// <summary>
        /// With this empty override, the model passed to ReturnObj goes unused for this command.
        /// </summary>
        protected override void ReturnObj(object model)
        {
        }
    }


    /// <summary>
    /// Get-VDITemplateLicenseKey declares no OutputType, so PowerShell has no output-type metadata
    /// for it. It still keeps the base ReturnObj.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "VDITemplateLicenseKey", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-VDITemplateLicenseKey")]
    public class GetVDITemplateLicenseKeyCommand : RASCmdlet<VDITemplateProc.GetVDITemplateLicenseKeyProcModel, VDITemplateProc.GetVDITemplateLicenseKeyProc>
    {
    }


    [Cmdlet(VerbsCommon.Remove, "VDITemplateLicenseKey", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Remove-VDITemplateLicenseKey")]
    public class RemoveVDITemplateLicenseKeyCommand : RASCmdlet<VDITemplateProc.RemoveVDITemplateLicenseKeyProcModel, VDITemplateProc.RemoveVDITemplateLicenseKeyProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }


    /// <summary>
    /// Invoke-VDITemplateCmd runs through InvokeVDITemplateCmdProc with its own model. Like the
    /// other action commands, it writes nothing through ReturnObj.
    /// </summary>
    [Cmdlet(VerbsLifecycle.Invoke, "VDITemplateCmd", DefaultParameterSetName = "Id", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Invoke-VDITemplateCmd")]
    public class InvokeVDITemplateCmdCommand : RASCmdlet<VDITemplateProc.InvokeVDITemplateCmdProcModel, VDITemplateProc.InvokeVDITemplateCmdProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }
    #endregion

    #region VDITemplateSettings
    /// <summary>
    /// The model is VDIGuestProc.GetVDIProcModel, the same one used by Get-VDISettings,
    /// Get-VDIPersistentGuest and Get-VDIGuestDefaultSettings, so editing it alters all four
    /// commands.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "VDITemplateSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-VDITemplateSettings")]
    [OutputType(typeof(VDITemplateSettings))]
    public class GetVDITemplateSettingsCommand : RASCmdlet<VDIGuestProc.GetVDIProcModel, VDITemplateProc.GetVDITemplateSettingsProc>
    {
    }


    [Cmdlet(VerbsCommon.Set, "VDITemplateSettings", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Set-VDITemplateSettings")]
    public class SetVDITemplateSettingsCommand : RASCmdlet<VDITemplateProc.SetVDITemplateSettingsProcModel, VDITemplateProc.SetVDITemplateSettingsProc>
    {
        protected override void ReturnObj(object model)
        {
        }
    }
    #endregion
}
