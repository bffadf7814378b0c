using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;

namespace RASAdminEngine.Processes.RASCmdsProc
{
    public class InvokeExportSettProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The settings file.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public string FilePath { get; set; }
    }

    /// <summary>
    /// Writes the farm's settings to a file (BaseCmdletHelper.ExportSettings) and returns the file's path.
    /// </summary>
    public class InvokeExportSettProc : BaseProcess<InvokeExportSettProcModel>
    {
        public InvokeExportSettProc(Context context) : base(context)
        {
        }

        protected override object Run(InvokeExportSettProcModel model)
        {
            string path = FullPath(Handler, model.FilePath);
            Use(new BaseCmdletHelper()).ExportSettings(path);
            return path;
        }

        // The path as the user's pwsh location sees it.
        internal static string FullPath(object handler, string path)
        {
            return (handler as PSCmdlet)?.GetUnresolvedProviderPathFromPSPath(path) ?? path;
        }
    }

    public class InvokeImportSettProcModel : InvokeExportSettProcModel
    {
    }

    /// <summary>
    /// Replaces the farm's settings with those of a file (BaseCmdletHelper.ImportSettings).
    /// </summary>
    public class InvokeImportSettProc : BaseProcess<InvokeImportSettProcModel>
    {
        public InvokeImportSettProc(Context context) : base(context)
        {
        }

        protected override object Run(InvokeImportSettProcModel model)
        {
            Use(new BaseCmdletHelper()).ImportSettings(InvokeExportSettProc.FullPath(Handler, model.FilePath));
            return null;
        }
    }
}
