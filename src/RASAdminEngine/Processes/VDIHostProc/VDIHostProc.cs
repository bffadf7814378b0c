/*
 * Handles the VDI host cmdlets: adding, listing, changing and removing hosts, reading host status,
 * and sending session or process commands to a guest. VDIHostSettingsModel.Apply holds the
 * settings shared by New and Set, and copies only the bound parameters onto a VDIHost. New runs it
 * from UpdateNewListObject and Set from UpdateRASObjectEntries. Hosts are selected either by Id or
 * by Server name with an optional SiteId, according to the parameter set. Status and the Invoke
 * commands call RASSession.m_RemoteSettings, which reports failure as false plus an error string
 * that ends up in the raised error.
 */
using System;
using System.Management.Automation;
using System.Security;
using System.Xml;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes
{
    /// <summary>
    /// New/Get/Set/Remove-VDIHost, Get-VDIHostStatus, Invoke-VDISessionCmd and Invoke-VDIProcessCmd.
    /// </summary>
    public static class VDIHostProc
    {
        /// <summary>
        /// The VDI host settings that New-VDIHost and Set-VDIHost take.
        /// </summary>
        public class VDIHostSettingsModel : VDICmdletHelper
        {
            /// <summary>
            /// All settings are optional; Apply writes only the ones that were bound.
            /// </summary>
            [Parameter(Mandatory = false)]
            public bool Enabled { get; set; }

            [Parameter(Mandatory = false)]
            public string Description { get; set; }

            [Parameter(Mandatory = false)]
            public HypervisorType VDIType { get; set; }

            [Parameter(Mandatory = false)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string VDIAgent { get; set; }

            [Parameter(Mandatory = false)]
            [ValidateRange(1, Constants.MaxPortRange)]
            public uint VDIPort { get; set; }

            [Parameter(Mandatory = false)]
            public string VDIUsername { get; set; }

            /// <summary>
            /// Taken as a SecureString and passed to the host's SetPassword rather than assigned as
            /// a property.
            /// </summary>
            [Parameter(Mandatory = false)]
            public SecureString VDIPassword { get; set; }

            [Parameter(Mandatory = false)]
            public uint MaxGuests { get; set; }

            /// <summary>
            /// Copies bound values only. For example, a bound -MaxGuests 0 sets MaxGuests to 0,
            /// while leaving MaxGuests out keeps the host's current value.
            /// </summary>
            internal void Apply(VDIHost host)
            {
                var bound = GetBoundParameters();
                if (bound.Contains("Enabled")) host.Enabled = Enabled;
                if (bound.Contains("Description")) host.Description = Description;
                if (bound.Contains("VDIType")) host.VDIType = VDIType;
                if (bound.Contains("VDIAgent")) host.VDIAgent = VDIAgent;
                if (bound.Contains("VDIPort")) host.VDIPort = VDIPort;
                if (bound.Contains("VDIUsername")) host.VDIUsername = VDIUsername;
                // The password is stored through SetPassword, not by direct assignment.
                if (bound.Contains("VDIPassword")) host.SetPassword(VDIPassword);
                if (bound.Contains("MaxGuests")) host.MaxGuests = MaxGuests;
            }
        }

        public class NewVDIHostProcModel : VDIHostSettingsModel
        {
            /// <summary>
            /// The server name of the new host is the only mandatory parameter.
            /// </summary>
            [Parameter(Mandatory = true, Position = 0)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string Server { get; set; }

            /// <summary>
            /// Optional; when left out it reads 0, and that value is passed to AddListObj.
            /// </summary>
            [Parameter(Mandatory = false)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }

            /// <summary>
            /// Applies the bound settings to the newly created host object and returns true in
            /// every case.
            /// </summary>
            protected override bool UpdateNewListObject(ref RASBaseObj baseObj)
            {
                Apply((VDIHost)baseObj);
                return true;
            }

            protected override void ProcessRecord()
            {
                // AddListObj creates the host for Server in SiteId; the object it returns is
                // written as output.
                WriteObject(AddListObj(RASObjects.VDIHost, SiteId, Server));
            }
        }

        public class NewVDIHostProc : VDIWorkerProc<NewVDIHostProcModel>
        {
            public NewVDIHostProc(Context context) : base(context) { }
        }

        /// <summary>
        /// In the Server set, Server is optional; in the Id set, Id is mandatory. SiteId belongs
        /// only to the Server set.
        /// </summary>
        public class GetVDIHostProcModel : VDICmdletHelper
        {
            [Parameter(Position = 0, ParameterSetName = "Server", Mandatory = false)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string Server { get; set; }

            [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint Id { get; set; }

            [Parameter(ParameterSetName = "Server", Mandatory = false, Position = 1)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }

            protected override void ProcessRecord()
            {
                // There are three cases. The Id set returns one host by ID. The Server set without
                // a name writes every host of SiteId one by one. The Server set with a name
                // returns the single host with that name.
                if (ParameterSetName == "Id")
                    WriteObject(GetListObjByID(RASObjects.VDIHost, Id, false));
                else if (Server == null)
                    WriteObject(GetListOfListObj(RASObjects.VDIHost, SiteId), true);
                else
                    WriteObject(GetListObjByName(RASObjects.VDIHost, SiteId, Server, false));
            }
        }

        public class GetVDIHostProc : VDIWorkerProc<GetVDIHostProcModel>
        {
            public GetVDIHostProc(Context context) : base(context) { }
        }

        /// <summary>
        /// One VDI host, by server name (and site) or by ID.
        /// </summary>
        public class VDIHostModel : VDICmdletHelper
        {
            /// <summary>
            /// Base for Remove and Status. Unlike the Get model, Server is mandatory here, so one
            /// host is always named.
            /// </summary>
            [Parameter(Position = 0, ParameterSetName = "Server", Mandatory = true)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string Server { get; set; }

            [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint Id { get; set; }

            [Parameter(ParameterSetName = "Server", Mandatory = false, Position = 1)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }

            /// <summary>
            /// Chooses the ID or name lookup by parameter set; both lookups pass false.
            /// </summary>
            internal VDIHost GetHost()
            {
                return (VDIHost)(ParameterSetName == "Id" ? GetListObjByID(RASObjects.VDIHost, Id, false)
                                                         : GetListObjByName(RASObjects.VDIHost, SiteId, Server, false));
            }
        }

        /// <summary>
        /// Derives from the settings model rather than VDIHostModel, so it repeats the Server, Id
        /// and SiteId selectors.
        /// </summary>
        public class SetVDIHostProcModel : VDIHostSettingsModel
        {
            [Parameter(Position = 0, ParameterSetName = "Server", Mandatory = true)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string Server { get; set; }

            [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint Id { get; set; }

            [Parameter(ParameterSetName = "Server", Mandatory = false, Position = 1)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }

            /// <summary>
            /// Applies only the bound settings to the host being updated.
            /// </summary>
            protected override void UpdateRASObjectEntries(ref RASBaseObj baseObj)
            {
                Apply((VDIHost)baseObj);
            }

            protected override void ProcessRecord()
            {
                // Updates by ID in the Id set, or by name within SiteId in the Server set; both
                // pass true.
                if (ParameterSetName == "Id")
                    UpdateRASObjByID(RASObjects.VDIHost, Id, true);
                else
                    UpdateRASObjByName(RASObjects.VDIHost, SiteId, Server, true);
            }
        }

        public class SetVDIHostProc : VDIWorkerProc<SetVDIHostProcModel>
        {
            public SetVDIHostProc(Context context) : base(context) { }
        }

        public class RemoveVDIHostProcModel : VDIHostModel
        {
            protected override void ProcessRecord()
            {
                // The host is resolved first, so the delete can be given its server name and Id.
                VDIHost host = GetHost();
                DelListObj(RASObjects.VDIHost, host.Server, host.Id);
            }
        }

        public class RemoveVDIHostProc : VDIWorkerProc<RemoveVDIHostProcModel>
        {
            public RemoveVDIHostProc(Context context) : base(context) { }
        }

        public class GetVDIHostStatusProcModel : VDIHostModel
        {
            protected override void ProcessRecord()
            {
                VDIHost host = GetHost();
                // Starts empty and is filled by GetVDIHostStatus through ref.
                XmlDocument xmlDoc = new XmlDocument();
                string error = "";
                // A false result stops the command with an error naming the host's server and
                // carrying the returned error text.
                if (!RASSession.m_RemoteSettings.GetVDIHostStatus(host.Id, host.SiteId, ref xmlDoc, ref error))
                {
                    ThrowTerminatingError(new ErrorRecord(new Exception("Failed to retrieve the status of VDI host " + host.Server + " - " + error), "", ErrorCategory.InvalidResult, null));
                }
                VDIHostSysInfo info = new VDIHostSysInfo();
                // The status fields are read from the /RootXML element of the returned document.
                info.Serialize(true, xmlDoc.SelectSingleNode("/RootXML"));
                WriteObject(info);
            }
        }

        public class GetVDIHostStatusProc : VDIWorkerProc<GetVDIHostStatusProcModel>
        {
            public GetVDIHostStatusProc(Context context) : base(context) { }
        }

        /// <summary>
        /// A guest of a VDI host, by their IDs.
        /// </summary>
        public class VDIGuestCmdModel : BaseProcModel
        {
            /// <summary>
            /// Both identifiers are mandatory in the VDIId set. This is the base for both Invoke
            /// commands.
            /// </summary>
            [Parameter(ParameterSetName = "VDIId", Mandatory = true, Position = 0)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint VDIHostId { get; set; }

            [Parameter(ParameterSetName = "VDIId", Mandatory = true, Position = 1)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string VDIGuestId { get; set; }
        }

        public class InvokeVDISessionProcModel : VDIGuestCmdModel
        {
            /// <summary>
            /// The command is mandatory; its enum value is cast to uint when it is sent.
            /// </summary>
            [Parameter(Mandatory = true)]
            public VDISessionCmd Command { get; set; }
        }

        public class InvokeVDISessionProc : BaseProcess<InvokeVDISessionProcModel>
        {
            public InvokeVDISessionProc(Context context) : base(context) { }

            protected override object Run(InvokeVDISessionProcModel model)
            {
                string error = "";
                // Sends the host Id, 0, the guest Id and the command's numeric value.
                if (!RASSession.m_RemoteSettings.VDISessionCmd(model.VDIHostId, 0, model.VDIGuestId, (uint)model.Command, ref error))
                {
                    // The message names the command and includes the error text that was returned.
                    throw new RASException("Failed to send session command " + model.Command + " - " + error, ErrorCategory.InvalidOperation);
                }
                return null;
            }
        }

        public class InvokeVDIProcessProcModel : VDIGuestCmdModel
        {
            /// <summary>
            /// The Id of the guest process the command acts on; it is mandatory.
            /// </summary>
            [Parameter(Mandatory = true)]
            public uint ProcessId { get; set; }

            [Parameter(Mandatory = true)]
            public VDIProcessCmd Command { get; set; }
        }

        public class InvokeVDIProcessProc : BaseProcess<InvokeVDIProcessProcModel>
        {
            public InvokeVDIProcessProc(Context context) : base(context) { }

            protected override object Run(InvokeVDIProcessProcModel model)
            {
                string error = "";
                // Works like the session command, with the process Id added before the command
                // value.
                if (!RASSession.m_RemoteSettings.VDIProcessCmd(model.VDIHostId, 0, model.VDIGuestId, model.ProcessId, (uint)model.Command, ref error))
                {
                    throw new RASException("Failed to send process command " + model.Command + " - " + error, ErrorCategory.InvalidOperation);
                }
                return null;
            }
        }
    }
}
