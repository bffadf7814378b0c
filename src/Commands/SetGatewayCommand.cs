/*
 * Updates a gateway's settings from PowerShell parameters and changes only the properties whose
 * parameters were supplied. ProcessRecord first rejects a call that names no setting to change. It
 * then looks up the gateway in one of three ways: by server name and site, by Id, or by the Id of
 * a piped gateway object, through the base helper's update methods. UpdateRASObjectEntries applies
 * the values to the GW object in a fixed order, because later steps read what earlier ones wrote.
 * The IP list is checked against the possibly new IP version, and bind addresses are checked
 * against the possibly new IP list. Certificate and key files are validated early but uploaded
 * near the end, and the last SSL check looks at the resulting object rather than at the
 * parameters.
 */
using System;
using System.Management.Automation;
using System.Text;
using System.IO;

namespace PSAdmin.Commands
{
    public class SetGatewayCommand : BaseCmdletHelper
    {
        #region Parameters

        /// <summary>
        /// Selects the gateway by server name, together with the optional SiteId in the same
        /// parameter set.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Server")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Server { get; set; }


        /// <summary>
        /// Stays 0 when omitted, because UInt32 defaults to 0 and ValidateRange only checks bound
        /// values; it is passed unchanged to the lookup by name.
        /// </summary>
        [Parameter(Mandatory = false, ParameterSetName = "Server", Position = 1)]
        [ValidateRange(1, UInt32.MaxValue)]
        public UInt32 SiteId { get; set; }

        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Id")]
        [ValidateRange(1, UInt32.MaxValue)]
        public UInt32 Id { get; set; }

        /// <summary>
        /// Accepts a gateway from the pipeline, but only its Id is used to find the gateway to
        /// update, so the other property values on the piped object have no effect.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "InputObject",
            ValueFromPipeline = true)]
        public GW InputObject { get; set; }

        /// <summary>
        /// The nullable values here and below mean "leave unchanged" when null, which is how
        /// UpdateRASObjectEntries tells an explicit false from an omitted parameter.
        /// </summary>
        [Parameter(Mandatory = false)]
        public bool? Enable { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string NewServer { get; set; }

        /// <summary>
        /// Validation allows length 0, but UpdateRASObjectEntries treats an empty value the same as
        /// an omitted one, so an empty string does not clear the description.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateLength(0, Constants.MaxLengthString)]
        public string Description { get; set; }

        [Parameter(Mandatory = false)]
        public IPVersion? IPVersion { get; set; }

        /// <summary>
        /// A comma-separated list. Each entry is parsed and checked against the gateway's IP
        /// version, and the list is stored joined with semicolons.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string IPs { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string BindV4Addresses { get; set; }

        /// <summary>
        /// Must be "::", which clears the binding, or match one entry of the gateway's IP list
        /// exactly.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string BindV6Addresses { get; set; }


        [Parameter(Mandatory = false)]
        public bool? EnableGWPort { get; set; }

        [Parameter(Mandatory = false)]
        public bool? Broadcast { get; set; }

        [Parameter(Mandatory = false)]
        public bool? EnableCMPort { get; set; }

        [Parameter(Mandatory = false)]
        public bool? EnableDOSPro { get; set; }

        [Parameter(Mandatory = false)]
        public bool? EnableRDPPort { get; set; }

        [Parameter(Mandatory = false)]
        public bool? EnableRDPUDP { get; set; }

        /// <summary>
        /// Declared as UInt32 but limited to the TCP port range 1 to 65535; the same holds for
        /// RDPPort, SSLPort and HTML5Port.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt16.MaxValue)]
        public UInt32? GWPort { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt16.MaxValue)]
        public UInt32? RDPPort { get; set; }

        [Parameter(Mandatory = false)]
        public bool? EnableSSL { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt16.MaxValue)]
        public UInt32? SSLPort { get; set; }

        [Parameter(Mandatory = false)]
        public AcceptedSSLVersions? MinSSLVersion { get; set; }

        [Parameter(Mandatory = false)]
        public CipherStrength? CipherStrength { get; set; }

        /// <summary>
        /// Used only through SetCipherStr; giving it without CipherStrength switches the gateway to
        /// the custom strength.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateLength(0, Constants.MaxLengthString)]
        public string Cipher { get; set; }

        /// <summary>
        /// Must be given together with CertificateFile. Each path must exist locally, and both
        /// files are uploaded to a folder named after the gateway's Id.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateLength(0, Constants.MaxLengthString)]
        public string PrivateKeyFile { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateLength(0, Constants.MaxLengthString)]
        public string CertificateFile { get; set; }

        [Parameter(Mandatory = false)]
        public bool? EnableHTML5 { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt16.MaxValue)]
        public UInt32? HTML5Port { get; set; }

        [Parameter(Mandatory = false)]
        public bool? AllowEmbed { get; set; }

        [Parameter(Mandatory = false)]
        public bool? AllowLaunchMethod { get; set; }

        [Parameter(Mandatory = false)]
        public LaunchMethod? LaunchMethod { get; set; }

        [Parameter(Mandatory = false)]
        public bool? EnableWyseSupport { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateLength(0, Constants.MaxLengthString)]
        public string WebRequestsURL { get; set; }

        #endregion

        protected override void ProcessRecord()
        {
            // SiteId, Server, Id and InputObject only choose the gateway, so they are not part of
            // this test. If every setting parameter is null or empty, there is nothing to change
            // and the command stops here.
            if (Enable == null && EnableCMPort == null && EnableDOSPro == null && EnableGWPort == null &&
                EnableHTML5 == null && EnableRDPPort == null && EnableRDPUDP == null && EnableSSL == null &&
                EnableWyseSupport == null && LaunchMethod == null && AllowEmbed == null &&
                AllowLaunchMethod == null && HTML5Port == null && RDPPort == null && SSLPort == null &&
                string.IsNullOrEmpty(CertificateFile) && string.IsNullOrEmpty(PrivateKeyFile) &&
                string.IsNullOrEmpty(Cipher) && CipherStrength == null && MinSSLVersion == null &&
                GWPort == null && Broadcast == null && string.IsNullOrEmpty(BindV4Addresses) &&
                string.IsNullOrEmpty(BindV6Addresses) && string.IsNullOrEmpty(NewServer) &&
                string.IsNullOrEmpty(Description) && string.IsNullOrEmpty(IPs) && this.IPVersion == null &&
                string.IsNullOrEmpty(WebRequestsURL))
            {
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Missing parameters"), "", ErrorCategory.InvalidArgument, null));
            }
            // The bound parameter set decides how the gateway is looked up; an unknown set name
            // throws.
            switch (ParameterSetName)
            {
                case "Server":
                    UpdateRASObjByName(RASObjects.GW, SiteId, Server, true);
                    break;
                case "Id":
                    UpdateRASObjByID(RASObjects.GW, Id, true);
                    break;
                case "InputObject":
                    // Only the piped object's Id is passed on, so this follows the same path as
                    // the Id set.
                    UpdateRASObjByID(RASObjects.GW, InputObject.Id, true);
                    break;
                default:
                    throw new ArgumentException("Bad ParameterSet Name");
            }
        }


        /// <summary>
        /// Receives the gateway by reference and casts it to GW. Each supplied parameter overwrites
        /// one property, and any failed check throws a terminating error, which ends the method
        /// before later properties or the file upload are applied.
        /// </summary>
        protected override void UpdateRASObjectEntries(ref RASBaseObj baseObj)
        {
            GW gw = (GW)baseObj;
            if (Enable != null)
                gw.Enabled = (bool)Enable;
            // Applied before the IP handling below, so when only IPVersion changes, the addresses
            // are resolved for the new server name.
            if (!string.IsNullOrEmpty(NewServer))
                gw.Server = NewServer;
            if (!string.IsNullOrEmpty(Description))
                gw.Description = Description;
            // Written before the IPs step so that supplied addresses are checked against the new
            // version; without IPVersion they are checked against the gateway's current version.
            if (IPVersion != null)
                gw.IPVersion = (IPVersion)IPVersion;
            if (!string.IsNullOrEmpty(IPs))
            {
                string validIPs = "";//For verification, send only the valid one

                string[] input = IPs.Split(',');
                if (input.Length > 0)
                {
                    foreach (string ipString in input)
                    {
                        System.Net.IPAddress ip;
                        if (System.Net.IPAddress.TryParse(ipString, out ip) == false)
                        {
                            ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("IP address validation failed"), "", ErrorCategory.InvalidArgument, null));
                        }
                        else
                        {
                            // BothVersions accepts either address family; under Version4 or
                            // Version6 a mismatched address stops the command.
                            switch (gw.IPVersion)
                            {
                                case PSAdmin.IPVersion.Version4:
                                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                    {
                                        if (validIPs.Length > 0)
                                            validIPs += ";";
                                        // The stored text comes from IPAddress.ToString, so it is
                                        // the parsed address in its canonical form and can differ
                                        // from what was typed.
                                        validIPs += ip.ToString();
                                    }
                                    else
                                        ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Failed to validate IP v4 addresses"), "", ErrorCategory.InvalidArgument, null));
                                    break;
                                case PSAdmin.IPVersion.Version6:
                                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                                    {
                                        if (validIPs.Length > 0)
                                            validIPs += ";";
                                        validIPs += ip.ToString();
                                    }
                                    else
                                        ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Failed to validate IP v6 addresses"), "", ErrorCategory.InvalidArgument, null));
                                    break;
                                case PSAdmin.IPVersion.BothVersions:
                                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork ||
                                        ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                                    {
                                        if (validIPs.Length > 0)
                                            validIPs += ";";
                                        validIPs += ip.ToString();
                                    }
                                    else
                                        ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Failed to validate IP v4 or IP v6 addresses"), "", ErrorCategory.InvalidArgument, null));
                                    break;
                            }
                        }
                    }
                }
                gw.IPs = validIPs;
            }
            // When only the IP version changes, the list is rebuilt. It starts from the
            // semicolon-separated addresses resolved for the server, then appends existing entries
            // that parse, match the new version and are not already present.
            if (IPVersion != null && string.IsNullOrEmpty(IPs))
            {
                string ipList = resolveServerIPs(gw.Server, gw.IPVersion);
                string[] resolvedIPs = gw.IPs.Split(';');
                if (resolvedIPs.Length > 0)
                {
                    foreach (string ipString in resolvedIPs)
                    {
                        System.Net.IPAddress ip;
                        if (System.Net.IPAddress.TryParse(ipString, out ip) == false)
                        {
                            // Existing entries that do not parse are dropped from the rebuilt list
                            // rather than reported.
                            continue;
                        }
                        else
                        {
                            if ((gw.IPVersion == PSAdmin.IPVersion.Version4 && ip.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork) ||
                                (gw.IPVersion == PSAdmin.IPVersion.Version6 && ip.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6))
                                continue;
                        }
                        // The duplicate check is an exact string match against the list built so
                        // far.
                        if (Array.IndexOf(ipList.Split(';'), ipString) == -1)
                        {
                            if (ipList.Length > 0)
                                ipList += ";";
                            ipList += ipString;
                        }
                    }
                }
                gw.IPs = ipList;
            }

            // Runs after the IP list is final, so a bind address may name an address added by IPs
            // in the same call.
            if (!string.IsNullOrEmpty(BindV4Addresses))
            {
                if (BindV4Addresses.Equals("0.0.0.0"))
                    gw.BindV4Addresses = "";
                else
                {
                    bool bFound = false;
                    string[] availIPAddresses = gw.IPs.Split(';');
                    if (availIPAddresses.Length > 0)
                    {
                        foreach (string ip in availIPAddresses)
                        {
                            // This is a plain string comparison, so the value must match the
                            // stored text exactly, including the canonical form written by the IPs
                            // step.
                            if (ip.Equals(BindV4Addresses))
                                bFound = true;
                        }
                    }
                    if (bFound)
                        gw.BindV4Addresses = BindV4Addresses;
                    else
                        ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Binding IP for v4 does not exist in IPs listing"), "", ErrorCategory.InvalidArgument, null));
                }
            }

            if (!string.IsNullOrEmpty(BindV6Addresses))
            {
                // "::" is the IPv6 any-address and is likewise stored as empty; any other value
                // must appear verbatim in the IP list.
                if (BindV6Addresses.Equals("::"))
                    gw.BindV6Addresses = "";
                else
                {
                    bool bFound = false;
                    string[] availIPAddresses = gw.IPs.Split(';');
                    if (availIPAddresses.Length > 0)
                    {
                        foreach (string ip in availIPAddresses)
                        {
                            if (ip.Equals(BindV6Addresses))
                                bFound = true;
                        }
                    }
                    if (bFound)
                        gw.BindV6Addresses = BindV6Addresses;
                    else
                        ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Binding IP for v6 does not exist in IPs listing"), "", ErrorCategory.InvalidArgument, null));
                }
            }
            if (Broadcast != null)
                gw.Broadcast = (bool)Broadcast;
            if (EnableGWPort != null)
                gw.EnableGWPort = (bool)EnableGWPort;
            if (EnableCMPort != null)
                gw.EnableClientManagerPort = (bool)EnableCMPort;
            if (EnableDOSPro != null)
                gw.DOSPro = (bool)EnableDOSPro;
            if (EnableRDPPort != null)
                gw.EnableRDP = (bool)EnableRDPPort;
            if (EnableRDPUDP != null)
                gw.EnableRDPUDP = (bool)EnableRDPUDP;
            if (GWPort != null)
                gw.GWPort = (UInt32)GWPort;
            if (RDPPort != null)
                gw.RDPPort = (UInt32)RDPPort;
            if (EnableSSL != null)
                gw.EnableSSL = (bool)EnableSSL;
            if (SSLPort != null)
                gw.SSLPort = (UInt32)SSLPort;
            if (MinSSLVersion != null)
                gw.MinSSLVersion = (AcceptedSSLVersions)MinSSLVersion;
            // A cipher string without an explicit strength implies the custom strength; an
            // explicit CipherStrength on the next lines overrides it.
            if (!string.IsNullOrEmpty(Cipher))
            { if (CipherStrength == null) gw.CipherStrength = PSAdmin.CipherStrength.Custom; }
            if (CipherStrength != null)
                gw.CipherStrength = (CipherStrength)CipherStrength;
            // Any change to the minimum SSL version, the strength or the cipher rebuilds the
            // cipher string through SetCipherStr, which receives Cipher even when it is null or
            // empty. A false return stops the command.
            if (MinSSLVersion != null || CipherStrength != null || !string.IsNullOrEmpty(Cipher))
            {
                if (!gw.SetCipherStr(Cipher))
                    ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Failed to update Cipher string"), "", ErrorCategory.InvalidArgument, null));
            }
            // These three lists grow in step, with one comma-terminated entry per file, and are
            // used only by the upload further down.
            string filesToUpload = "";
            string filesPath = "";
            string filesTargetLocation = "";
            string error = "";
            // The key and certificate must be supplied as a pair; giving one without the other
            // stops the command.
            if (!string.IsNullOrEmpty(PrivateKeyFile) && string.IsNullOrEmpty(CertificateFile))
            {
                ThrowTerminatingError(new ErrorRecord(new ArgumentException("Missing certificate file path"), "", ErrorCategory.InvalidData, null));
            }
            else if (string.IsNullOrEmpty(PrivateKeyFile) && !string.IsNullOrEmpty(CertificateFile))
            {
                ThrowTerminatingError(new ErrorRecord(new ArgumentException("Missing private key file path"), "", ErrorCategory.InvalidData, null));
            }
            else if (!string.IsNullOrEmpty(PrivateKeyFile) && !string.IsNullOrEmpty(CertificateFile))
            {
                if (File.Exists(PrivateKeyFile) == false)
                    ThrowTerminatingError(new ErrorRecord(new FileNotFoundException("Private Key file (" + PrivateKeyFile + ") does not exist."), "", ErrorCategory.ObjectNotFound, null));
                // Example: key C:\certs\gw.key and certificate C:\certs\gw.crt for gateway 5 give
                // files "gw.key,gw.crt,", paths "C:\certs,C:\certs," and two target entries ending
                // in Gateways\5.
                filesToUpload += Path.GetFileName(PrivateKeyFile) + ",";
                filesPath += Path.GetDirectoryName(PrivateKeyFile) + ",";
                filesTargetLocation += "%2XCommAppData%\\Gateways\\" + gw.Id + ",";
                // Only the file name is stored on the gateway; the directory is used only to
                // locate the file for the upload.
                gw.PrivateKeyFile = Path.GetFileName(PrivateKeyFile);

                if (File.Exists(CertificateFile) == false)
                    ThrowTerminatingError(new ErrorRecord(new FileNotFoundException("Certificate file (" + CertificateFile + ") does not exist."), "", ErrorCategory.ObjectNotFound, null));
                filesToUpload += Path.GetFileName(CertificateFile) + ",";
                filesPath += Path.GetDirectoryName(CertificateFile) + ",";
                filesTargetLocation += "%2XCommAppData%\\Gateways\\" + gw.Id + ",";
                gw.CertificateFile = Path.GetFileName(CertificateFile);

                // The pair is validated before anything is uploaded, and the validator's error
                // text goes into the terminating error.
                if (RASSession.m_RemoteSettings.ValidSSLFiles(CertificateFile, PrivateKeyFile, ref error) == false)
                    ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("SSL Error - " + error), "", ErrorCategory.InvalidArgument, null));
            }

            if (EnableHTML5 != null)
                gw.EnableHTML5 = (bool)EnableHTML5;
            if (HTML5Port != null)
                gw.HTML5Port = (UInt32)HTML5Port;
            if (AllowEmbed != null)
                gw.AllowEmbed = (bool)AllowEmbed;
            if (AllowLaunchMethod != null)
                gw.AllowlaunchMethod = (bool)AllowLaunchMethod;
            if (LaunchMethod != null)
                gw.LaunchMethod = (LaunchMethod)LaunchMethod;
            if (EnableWyseSupport != null)
                gw.EnableWyseSupport = (bool)EnableWyseSupport;

            if (!string.IsNullOrEmpty(WebRequestsURL))
            {
                StringBuilder sb = new StringBuilder();
                if (WebRequestsURL.Contains("www.") && !WebRequestsURL.StartsWith("http://") && !WebRequestsURL.StartsWith("https://"))
                    sb.Append("http://");
                sb.Append(WebRequestsURL);
                if (RASSession.CheckURLValid(sb.ToString()) == false)
                    ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Not a valid URL format"), "", ErrorCategory.InvalidData, null));
                gw.WebRequestsURL = sb.ToString();
            }

            // The upload runs only when a key and certificate pair was given, and only after every
            // earlier check has passed.
            if (filesToUpload.Length > 0)
            {
                if (RASSession.m_RemoteSettings.UploadFiles(filesToUpload, filesPath, filesTargetLocation, ref error) == false)
                    ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Failed upload files - " + error), "", ErrorCategory.InvalidOperation, null));
            }
            // This checks the resulting gateway, not the parameters. Enabling SSL, or changing
            // anything on a gateway that already has SSL on, fails unless key and certificate file
            // names are set, either by this call or from earlier.
            if (gw.EnableSSL == true)
            {
                if (string.IsNullOrEmpty(gw.PrivateKeyFile) || string.IsNullOrEmpty(gw.CertificateFile))
                    ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Failed to enable SSL due to invalid certificate file"), "", ErrorCategory.InvalidOperation, null));
            }
        }
    }
}
