/*
 * Removes a gateway entry, chosen by server name within a site, by numeric Id, or from a GW piped
 * in. The name and Id sets look the gateway up first and delete only when the lookup returns an
 * object, using that object's Server and Id for the deletion; the InputObject sets use the piped
 * object's values directly. Each *WithCreds set requires a user name and password, and every path
 * passes the uninstall flag and the plain-text password to the inherited DelListObj.
 */
using System;
using System.Management.Automation;
using System.Security;
using PSAdmin.Common;
using PSAdmin.Helper;

namespace PSAdmin.Commands
{
    public class RemoveGatewayCommand : BaseCmdletHelper
    {
        #region Position 0
        [Parameter(ParameterSetName = "Server", Mandatory = true, Position = 0)]
        [Parameter(ParameterSetName = "ServerWithCreds", Mandatory = true, Position = 0)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Server { get; set; }
        [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
        [Parameter(ParameterSetName = "IdWithCreds", Mandatory = true, Position = 0)]
        [ValidateRange(1, UInt32.MaxValue)]
        public UInt32 Id { get; set; }
        #endregion

        #region Position 1
        [Parameter(ParameterSetName = "Server", Mandatory = false, Position = 1)]
        [Parameter(ParameterSetName = "ServerWithCreds", Mandatory = false, Position = 1)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }
        #endregion

        #region No Uninstall
        /// <summary>
        /// Not offered in the *WithCreds sets, so there it stays false and !NoUninstall passes
        /// true.
        /// </summary>
        [Parameter(ParameterSetName = "Server", Mandatory = false)]
        [Parameter(ParameterSetName = "Id", Mandatory = false)]
        [Parameter(ParameterSetName = "InputObject", Mandatory = false)]
        public SwitchParameter NoUninstall { get; set; }
        #endregion

        #region Uninstall/Update Credentials
        [Parameter(ParameterSetName = "ServerWithCreds", Mandatory = true)]
        [Parameter(ParameterSetName = "IdWithCreds", Mandatory = true)]
        [Parameter(ParameterSetName = "InputObjectWithCreds", Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public string Username { get; set; }


        [Parameter(ParameterSetName = "ServerWithCreds", Mandatory = true)]
        [Parameter(ParameterSetName = "IdWithCreds", Mandatory = true)]
        [Parameter(ParameterSetName = "InputObjectWithCreds", Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public System.Security.SecureString Password { get; set; }
        #endregion


        /// <summary>
        /// Bound from the pipeline, so when several gateways are piped in, ProcessRecord runs once
        /// per object.
        /// </summary>
        [Parameter(ParameterSetName = "InputObject", Mandatory = true, ValueFromPipeline = true, Position = 0)]
        [Parameter(ParameterSetName = "InputObjectWithCreds", Mandatory = true, ValueFromPipeline = true, Position = 0)]
        public GW InputObject { get; set; }

        protected override void ProcessRecord()
        {
            String PwdInPlainText = null;
            // Conversion happens only for a non-empty SecureString; in sets without credentials,
            // Password is null, so PwdInPlainText stays null, as does Username.
            if ((Password != null) && (Password.Length > 0))
            {
                PwdInPlainText = RASSession.SecureStringToString(Password);
            }

            switch(this.ParameterSetName)
            {
                case "Server":
                case "ServerWithCreds":
                    GW gwByName = (GW)GetListObjByName(RASObjects.GW, SiteId, Server /* SiteId is also parameter */, false);
                    // When no gateway matches the name, nothing is deleted and no error is
                    // written.
                    if (gwByName != null)
                    {
                        DelListObj(RASObjects.GW, gwByName.Server, gwByName.Id,
                            RASAgentOSType.Win32, !NoUninstall, Username, PwdInPlainText);
                    }
                    break;

                case "Id":
                case "IdWithCreds":
                    // Same pattern as the name path, but the lookup uses Id and takes no site.
                    GW gwById = (GW)GetListObjByID(RASObjects.GW, Id, false);
                    if (gwById != null)
                    {
                        DelListObj(RASObjects.GW, gwById.Server, gwById.Id,
                            RASAgentOSType.Win32, !NoUninstall, Username, PwdInPlainText);
                    }
                    break;

                case "InputObject":
                case "InputObjectWithCreds":
                    // No lookup happens here: the piped object's Server and Id go straight to
                    // DelListObj, unlike the other two paths.
                    DelListObj(RASObjects.GW, InputObject.Server, InputObject.Id,
                        RASAgentOSType.Win32, !NoUninstall, Username, PwdInPlainText);
                    break;
                default:
                    throw new ArgumentException("Bad ParameterSet Name");
            }
            
        }
    }
}
