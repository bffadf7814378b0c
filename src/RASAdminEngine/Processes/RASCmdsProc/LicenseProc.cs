using System.Management.Automation;
using System.Security;
using System.Xml;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Interface;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.RASCmdsProc
{
    public class InvokeLicDeactivateProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The e-mail address of the licensing account.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public string Email { get; set; }

        /// <summary>
        /// <para type="description">The password of the licensing account.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 1)]
        public SecureString Password { get; set; }
    }

    public class InvokeLicActivateProcModel : InvokeLicDeactivateProcModel
    {
        /// <summary>
        /// <para type="description">The license key to activate (none: the account's).</para>
        /// </summary>
        [Parameter(Mandatory = false, Position = 2)]
        public string Key { get; set; }
    }

    /// <summary>
    /// Deactivates the farm's license through the licensing server.
    /// </summary>
    public class InvokeLicDeactivateProc : BaseProcess<InvokeLicDeactivateProcModel>
    {
        public InvokeLicDeactivateProc(Context context) : base(context)
        {
        }

        protected override object Run(InvokeLicDeactivateProcModel model)
        {
            return License(model, "", false);
        }

        /// <summary>
        /// Asks the licensing server to activate or deactivate; its refusal is the error.
        /// </summary>
        internal static object License(InvokeLicDeactivateProcModel model, string key, bool activate)
        {
            string result = "";
            if (!RASSession.m_RemoteSettings.ActivateLicense(model.Email, RASSession.SecureStringToString(model.Password), key ?? "", activate, ref result))
            {
                throw new RASException("Failed to " + (activate ? "activate" : "deactivate") + " license - " + result, ErrorCategory.InvalidResult);
            }
            return null;
        }
    }

    /// <summary>
    /// Activates the farm's license through the licensing server.
    /// </summary>
    public class InvokeLicActivateProc : BaseProcess<InvokeLicActivateProcModel>
    {
        public InvokeLicActivateProc(Context context) : base(context)
        {
        }

        protected override object Run(InvokeLicActivateProcModel model)
        {
            return InvokeLicDeactivateProc.License(model, model.Key, true);
        }
    }

    /// <summary>
    /// The farm's license, as the licensing server reports it.
    /// </summary>
    public class GetLicenseDetailsProc : BaseProcess
    {
        public GetLicenseDetailsProc(Context context) : base(context)
        {
        }

        protected override object Process(IInputModel model)
        {
            XmlDocument xmlDoc = new XmlDocument();
            string error = "";
            if (!RASSession.m_RemoteSettings.GetLicenseInfo(ref xmlDoc, ref error))
            {
                throw new RASException("Failed to retrieve license info - " + error, ErrorCategory.InvalidResult);
            }
            return new RASLicense(xmlDoc.DocumentElement);
        }
    }
}
