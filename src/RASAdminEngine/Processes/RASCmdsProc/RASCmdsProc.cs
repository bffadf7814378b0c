/*
 * Holds farm-wide commands that are not tied to any single object: applying settings, reporting
 * the build version and sending a support request. Applying and the support request call
 * RASSession.m_RemoteSettings and turn a false return into a RASException with the returned error
 * text. The version comes from BuildConfig, and its process is the only one here that overrides
 * RequiresSession.
 */
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Interface;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.RASCmdsProc
{
    /// <summary>
    /// Has no parameters and only gives the apply process a model type of its own.
    /// </summary>
    public class InvokeApplyProcModel : BaseProcModel
    {
    }

    /// <summary>
    /// Applies the farm's settings.
    /// </summary>
    public class InvokeApplyProc : BaseProcess<InvokeApplyProcModel>
    {
        public InvokeApplyProc(Context context) : base(context)
        {
        }

        protected override object Run(InvokeApplyProcModel model)
        {
            string error = "";
            // A false return throws, and null is returned on success, so nothing is written to the
            // pipeline.
            if (!RASSession.m_RemoteSettings.ApplySettings(ref error))
            {
                throw new RASException("Failed to apply settings - " + error, ErrorCategory.InvalidResult);
            }
            return null;
        }
    }

    /// <summary>
    /// The version of this build.
    /// </summary>
    public class GetRASVersionProc : BaseProcess
    {
        public GetRASVersionProc(Context context) : base(context)
        {
        }

        /// <summary>
        /// Overridden to false because Process reads only BuildConfig and never touches RASSession.
        /// </summary>
        protected override bool RequiresSession
        {
            get { return false; }
        }

        protected override object Process(IInputModel model)
        {
            // Reports the build's semantic version string, not a version fetched from the server.
            return new RASVersion { Version = BuildConfig.Version.Semver };
        }
    }

    /// <summary>
    /// Both properties are mandatory and positional, so Email binds first and Description second,
    /// and neither may be null or empty.
    /// </summary>
    public class SendSupportRequestProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The e-mail address the answer goes to.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public string Email { get; set; }

        /// <summary>
        /// <para type="description">What the request is about.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 1)]
        [ValidateNotNullOrEmpty]
        public string Description { get; set; }
    }

    /// <summary>
    /// Sends a support request through the farm server and returns its answer.
    /// </summary>
    public class SendSupportRequestProc : BaseProcess<SendSupportRequestProcModel>
    {
        public SendSupportRequestProc(Context context) : base(context)
        {
        }

        protected override object Run(SendSupportRequestProcModel model)
        {
            string result = "", error = "";
            // The result is returned only on success. On failure only the error text reaches the
            // exception, and any result is dropped.
            if (!RASSession.m_RemoteSettings.SendSupportRequest(model.Email, model.Description, ref result, ref error))
            {
                throw new RASException("Failed to send support request - " + error, ErrorCategory.InvalidResult);
            }
            return result;
        }
    }
}
