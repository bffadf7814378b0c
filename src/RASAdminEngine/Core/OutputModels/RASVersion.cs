/*
 * A plain holder for one version string that only this assembly can set.
 */
namespace RASAdminEngine.Core.OutputModels
{
    public class RASVersion
    {
        public string Version { get; internal set; }
    }
}
