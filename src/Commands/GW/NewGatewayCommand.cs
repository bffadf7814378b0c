/*
 * Creates a gateway entry on a named server and writes the resulting object to the pipeline.
 * ProcessRecord converts the optional password to plain text and hands server, site, install flag
 * and credentials to the inherited AddListObj. The UpdateNewListObject override fills the new GW
 * with Enabled and the server's resolved IPv4 addresses, and it stops the cmdlet when none
 * resolve.
 */
using System;
using System.Management.Automation;
using PSAdmin.Common;
using PSAdmin.Helper;
using System.Security;

namespace PSAdmin.Commands
{
    [OutputType(typeof(GW))]
    public class NewGatewayCommand : BaseCmdletHelper
    {
        #region Position 0
        [Parameter(ParameterSetName = "Server", Mandatory = true, Position = 0)]
        [Parameter(ParameterSetName = "ServerWithCreds", Mandatory = true, Position = 0)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Server { get; set; }
        #endregion

        #region Position 1
        [Parameter(ParameterSetName = "Server", Mandatory = false, Position = 1)]
        [Parameter(ParameterSetName = "ServerWithCreds", Mandatory = false, Position = 1)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }
        #endregion

        #region No Install
        /// <summary>
        /// Belongs only to the Server set, so in ServerWithCreds it stays false and !NoInstall
        /// passes true there.
        /// </summary>
        [Parameter(ParameterSetName = "Server", Mandatory = false)]
        public SwitchParameter NoInstall { get; set; }
        #endregion

        #region Uninstall/Update Credentials
        [Parameter(ParameterSetName = "ServerWithCreds", Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public string Username { get; set; }


        [Parameter(ParameterSetName = "ServerWithCreds", Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public System.Security.SecureString Password { get; set; }
        #endregion

        #region CMDlet Methods
        protected override void ProcessRecord()
        {
            String PwdInPlainText = null;
            // Username and Password exist only in ServerWithCreds, so in the Server set both stay
            // null and null credentials are passed on.
            if ((Password != null) && (Password.Length > 0))
            {
                PwdInPlainText = RASSession.SecureStringToString(Password);
            }

            Object obj = AddListObj(RASObjects.GW, SiteId, Server,
                RASAgentOSType.Win32, !NoInstall, Username, PwdInPlainText, true);
            if (obj != null)
            {
                WriteObject(obj);
            }
        }
        #endregion

        #region Helper Methods
        protected override Boolean UpdateNewListObject(ref RASBaseObj baseObj)
        {
            String ips = resolveServerIPs(Server, IPVersion.Version4);
            // An empty result means no IPv4 address was found for Server; the terminating error
            // stops the cmdlet before the object is marked enabled.
            if (ips.Length == 0)
            {
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Failed to obtain IPs for " + Server), "", ErrorCategory.InvalidOperation, null));
            }
            GW obj = ((GW)baseObj);
            obj.Enabled = true;
            obj.IPs = ips;
            return true;
        }
        #endregion
    }
}
