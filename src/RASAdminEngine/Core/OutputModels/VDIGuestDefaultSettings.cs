namespace RASAdminEngine.Core.OutputModels
{
    /// <summary>
    /// The VDI guests' default settings of Get/Set-VDIGuestDefaultSettings: PSAdmin.VDIGuestDefaulSettings.
    /// </summary>
    public class VDIGuestDefaultSettings : PSAdmin.VDIGuestDefaulSettings
    {
    }
}
