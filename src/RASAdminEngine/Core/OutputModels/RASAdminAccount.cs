namespace RASAdminEngine.Core.OutputModels
{
    /// <summary>
    /// An administrator account: RASAdmin under the name the account cmdlets use.
    /// </summary>
    public class RASAdminAccount : PSAdmin.RASAdmin
    {
    }

    /// <summary>
    /// Power permissions are RASAdmin's permissions node (allow flags, all sites or the site list): RASAdmin carries them.
    /// </summary>
    public class RASPowerPermission : PSAdmin.RASAdmin
    {
    }
}
