/*
 * Handles the cmdlets for VDI guests, persistent guests, guest default settings and site VDI
 * settings, as classes nested in one static class. The processes follow two patterns. BaseProcess
 * subclasses do their work in Run through VDICmdletHelper or RASSession.m_RemoteSettings and
 * return the result. The VDIWorkerProc subclasses declare only a constructor; their models derive
 * from VDICmdletHelper and do the work in ProcessRecord, writing output with WriteObject. Every
 * setter reads the current guest or settings, copies only the parameters the caller bound, and
 * stores the result again, so values not passed are kept. New and Set guest share one model, and
 * the IsNew flag separates the two.
 */
using System;
using System.Management.Automation;
using PSAdmin;
using PSAdmin.Commands;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes
{
    /// <summary>
    /// VDI guests, persistent guests, the guests' default settings and the VDI settings.
    /// </summary>
    public static class VDIGuestProc
    {
        /// <summary>
        /// The site's VDI settings (Get-VDISettings, on GetVDSettingsCommand); its SiteId serves the other Gets of VDI settings.
        /// </summary>
        public class GetVDIProcModel : GetVDSettingsCommand
        {
        }

        /// <summary>
        /// Declares only a constructor; the VDI settings are read by VDIWorkerProc using
        /// GetVDIProcModel.
        /// </summary>
        public class GetVDISettingsProc : VDIWorkerProc<GetVDIProcModel>
        {
            public GetVDISettingsProc(Context context) : base(context) { }
        }

        public class GetVDIGuestDefSettProc : BaseProcess<GetVDIProcModel>
        {
            public GetVDIGuestDefSettProc(Context context) : base(context) { }

            protected override object Run(GetVDIProcModel model)
            {
                // The guest defaults are read as a general settings object, chosen by type and
                // scoped to the model's SiteId.
                return Use(new VDICmdletHelper()).GetGenObjSettings(typeof(VDIGuestDefaultSettings), model.SiteId);
            }
        }

        public class GetVDIPersistentGuestProc : BaseProcess<GetVDIProcModel>
        {
            public GetVDIPersistentGuestProc(Context context) : base(context) { }

            protected override object Run(GetVDIProcModel model)
            {
                // Returns the persistent guest list of the model's SiteId as it is.
                return Use(new VDICmdletHelper()).GetListOfVDIPersGuestObj(model.SiteId);
            }
        }

        /// <summary>
        /// A guest (VM) of a VDI host and the settings New-VDIGuest and Set-VDIGuest give it.
        /// </summary>
        public class VDIGuestModel : VDICmdletHelper
        {
            /// <summary>
            /// Both identifiers are mandatory in the Id set. The guest Id is a string and is
            /// matched exactly against the host's guest Ids.
            /// </summary>
            [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint VDIHostId { get; set; }

            [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 1)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string Id { get; set; }

            [Parameter(Mandatory = false)]
            public bool OverrideDefaultGuestSettings { get; set; }

            [Parameter(Mandatory = false)]
            public uint ConnectionTimeout { get; set; }

            [Parameter(Mandatory = false)]
            public uint OnDisconnectTimeout { get; set; }

            [Parameter(Mandatory = false)]
            public uint EndSessionTimeout { get; set; }

            [Parameter(Mandatory = false)]
            public VDIDisconnectMode OnDisconnectMode { get; set; }

            [Parameter(Mandatory = false)]
            public string ComputerName { get; set; }

            [Parameter(Mandatory = false)]
            [ValidateRange(1, Constants.MaxPortRange)]
            public uint Port { get; set; }

            [Parameter(Mandatory = false)]
            public bool IgnoreGuest { get; set; }

            /// <summary>
            /// Not a cmdlet parameter. Only the NewVDIGuestProcModel constructor sets it. It
            /// decides whether an existing guest is an error and whether the guest is written as
            /// output.
            /// </summary>
            internal bool IsNew { get; set; }

            // Adds the guest to the VDI host (from its VM) if it is not configured yet, then applies the settings given.
            protected override void UpdateRASObjectEntries(ref RASBaseObj baseObj)
            {
                // The cast assumes the object being updated is a VDI host; its guest list is
                // edited in place.
                VDIHost host = (VDIHost)baseObj;
                VDIGuest guest = host.VDIGuests.Find(g => g.Id == Id);
                // For New-VDIGuest, a guest that already exists stops the command with
                // ResourceExists before any setting is changed.
                if (guest != null && IsNew)
                {
                    ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("VDI Guest " + Id + " already exists"), "", ErrorCategory.ResourceExists, null));
                }
                // Set-VDIGuest also gets here when the guest is missing, so both commands can add
                // a guest. The new guest is built from the first VM that GetVMList returns for
                // this Id, host and site.
                if (guest == null)
                {
                    guest = new VDIGuest(GetVMList(Id, host.Id, host.SiteId)[0]);
                    host.VDIGuests.Add(guest);
                }

                // Only bound parameters overwrite the guest. For example, -Port 3390 changes Port
                // alone, while a bound false or 0 still replaces the stored value. Unbound
                // settings keep what the guest already had, or what the new VDIGuest was built
                // with.
                var bound = GetBoundParameters();
                if (bound.Contains("OverrideDefaultGuestSettings")) guest.OverrideDefaultGuestSettings = OverrideDefaultGuestSettings;
                if (bound.Contains("ConnectionTimeout")) guest.ConnectionTimeout = ConnectionTimeout;
                if (bound.Contains("OnDisconnectTimeout")) guest.OnDisconnectTimeout = OnDisconnectTimeout;
                if (bound.Contains("EndSessionTimeout")) guest.EndSessionTimeout = EndSessionTimeout;
                if (bound.Contains("OnDisconnectMode")) guest.OnDisconnectMode = OnDisconnectMode;
                if (bound.Contains("ComputerName")) guest.ComputerName = ComputerName;
                if (bound.Contains("Port")) guest.Port = Port;
                if (bound.Contains("IgnoreGuest")) guest.IgnoreGuest = IgnoreGuest;
            }

            /// <summary>
            /// New and Set both go through AddVDIGuestObjByID. Only New then looks the guest up
            /// again and writes it out.
            /// </summary>
            protected override void ProcessRecord()
            {
                AddVDIGuestObjByID(VDIHostId, Id, true);
                if (IsNew)
                {
                    // The second argument true makes PowerShell enumerate the list returned, so
                    // each guest is written as its own object.
                    WriteObject(GetVDIGuestList(Id, VDIHostId), true);
                }
            }
        }

        public class NewVDIGuestProcModel : VDIGuestModel
        {
            /// <summary>
            /// This is the only place IsNew becomes true, which turns an existing guest into an
            /// error for New-VDIGuest.
            /// </summary>
            public NewVDIGuestProcModel()
            {
                IsNew = true;
            }
        }

        public class NewVDIGuestProc : VDIWorkerProc<NewVDIGuestProcModel>
        {
            public NewVDIGuestProc(Context context) : base(context) { }
        }

        /// <summary>
        /// IsNew stays false here, so Set-VDIGuest updates an existing guest and adds a missing
        /// one.
        /// </summary>
        public class SetVDIGuestProcModel : VDIGuestModel
        {
        }

        public class SetVDIGuestProc : VDIWorkerProc<SetVDIGuestProcModel>
        {
            public SetVDIGuestProc(Context context) : base(context) { }
        }

        public class GetVDIGuestProcModel : VDICmdletHelper
        {
            [Parameter(Mandatory = false, Position = 0)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint VDIHostId { get; set; }

            [Parameter(Mandatory = false, Position = 1)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string Id { get; set; }

            [Parameter(Mandatory = false)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }

            protected override void ProcessRecord()
            {
                // A uint parameter that was left out reads 0, so GetBoundParameters decides
                // presence; an unbound host Id is passed as null. SiteId is passed as read, 0 when
                // not given.
                uint? hostId = GetBoundParameters().Contains("VDIHostId") ? VDIHostId : null;
                WriteObject(GetVDIGuestList(Id, hostId, SiteId), true);
            }
        }

        public class GetVDIGuestProc : VDIWorkerProc<GetVDIGuestProcModel>
        {
            public GetVDIGuestProc(Context context) : base(context) { }
        }

        public class RemoveVDIGuestProcModel : VDICmdletHelper
        {
            [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint VDIHostId { get; set; }

            [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 1)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string Id { get; set; }

            protected override void ProcessRecord()
            {
                // The guest is removed by its host Id and guest Id; nothing is written.
                RemoveVDIGuestObjByID(VDIHostId, Id, true);
            }
        }

        public class RemoveVDIGuestProc : VDIWorkerProc<RemoveVDIGuestProcModel>
        {
            public RemoveVDIGuestProc(Context context) : base(context) { }
        }

        public class SetVDISettingsProcModel : VDICmdletHelper
        {
            /// <summary>
            /// Optional; it reads 0 when not given, and that value is passed to both the read and
            /// the write of the settings.
            /// </summary>
            [Parameter(Mandatory = false)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }

            [Parameter(Mandatory = false)]
            public uint PersistentTimeSec { get; set; }

            [Parameter(Mandatory = false)]
            public bool ReplicatePersistentSettings { get; set; }

            [Parameter(Mandatory = false)]
            public bool EnableServerGuests { get; set; }

            protected override void ProcessRecord()
            {
                var bound = GetBoundParameters();
                // The check applies only when PersistentTimeSec is bound. The NEVER value is
                // accepted even though it lies outside the range; any other value must fall from
                // MIN to MAX inclusive. For example, MIN passes and MAX plus one is rejected.
                if (bound.Contains("PersistentTimeSec") && PersistentTimeSec != VDISettings.PERS_REMOVAL_DURATION_NEVER &&
                    (PersistentTimeSec < VDISettings.PERS_REMOVAL_DURATION_MIN || PersistentTimeSec > VDISettings.PERS_REMOVAL_DURATION_MAX))
                {
                    // The error is raised before the settings are read, so an invalid value writes
                    // nothing.
                    ThrowTerminatingError(new ErrorRecord(new ArgumentException("PersistentTimeSec must be " + VDISettings.PERS_REMOVAL_DURATION_NEVER + " (never) or from " +
                        VDISettings.PERS_REMOVAL_DURATION_MIN + " to " + VDISettings.PERS_REMOVAL_DURATION_MAX), "", ErrorCategory.InvalidArgument, null));
                }

                // Read, change, write: the current settings are fetched, only the bound fields are
                // changed, and the whole object is stored again by SetGenObjSettings.
                VDISettings sett = (VDISettings)GetGenObjSettings(typeof(VDISettings), SiteId, true);
                if (bound.Contains("PersistentTimeSec")) sett.PersistentTimeSec = PersistentTimeSec;
                if (bound.Contains("ReplicatePersistentSettings")) sett.ReplicatePersistentSettings = ReplicatePersistentSettings;
                if (bound.Contains("EnableServerGuests")) sett.EnableServerGuests = EnableServerGuests;
                SetGenObjSettings(sett, SiteId);
            }
        }

        public class SetVDISettingsProc : VDIWorkerProc<SetVDISettingsProcModel>
        {
            public SetVDISettingsProc(Context context) : base(context) { }
        }

        public class SetVDIGuestDefSettProcModel : VDICmdletHelper
        {
            [Parameter(Mandatory = false)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }

            [Parameter(Mandatory = false)]
            public uint ConnectionTimeout { get; set; }

            [Parameter(Mandatory = false)]
            public uint OnDisconnectTimeout { get; set; }

            [Parameter(Mandatory = false)]
            public uint EndSessionTimeout { get; set; }

            [Parameter(Mandatory = false)]
            public VDIDisconnectMode OnDisconnectMode { get; set; }

            /// <summary>
            /// Uses the same pattern as the VDI settings: the guest defaults are read for SiteId,
            /// only the bound timeouts and disconnect mode are changed, and the object is written
            /// back.
            /// </summary>
            protected override void ProcessRecord()
            {
                var bound = GetBoundParameters();
                VDIGuestDefaulSettings sett = (VDIGuestDefaulSettings)GetGenObjSettings(typeof(VDIGuestDefaultSettings), SiteId, true);
                if (bound.Contains("ConnectionTimeout")) sett.ConnectionTimeout = ConnectionTimeout;
                if (bound.Contains("OnDisconnectTimeout")) sett.OnDisconnectTimeout = OnDisconnectTimeout;
                if (bound.Contains("EndSessionTimeout")) sett.EndSessionTimeout = EndSessionTimeout;
                if (bound.Contains("OnDisconnectMode")) sett.OnDisconnectMode = OnDisconnectMode;
                SetGenObjSettings(sett, SiteId);
            }
        }

        public class SetVDIGuestDefSettProc : VDIWorkerProc<SetVDIGuestDefSettProcModel>
        {
            public SetVDIGuestDefSettProc(Context context) : base(context) { }
        }

        /// <summary>
        /// A persistent guest: the VM of a VDI host kept for one user.
        /// </summary>
        public class VDIPersistentGuestModel : BaseProcModel
        {
            /// <summary>
            /// Host Id and guest Id are mandatory and positional; SiteId is optional and reads 0
            /// when not given.
            /// </summary>
            [Parameter(Mandatory = true, Position = 0)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint VDIHostId { get; set; }

            [Parameter(Mandatory = true, Position = 1)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string VDIGuestId { get; set; }

            [Parameter(Mandatory = false)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }
        }

        public class SetVDIPersistentGuestProcModel : VDIPersistentGuestModel
        {
            /// <summary>
            /// In the User set, Username is mandatory as the third positional parameter. It names
            /// the user the guest is set as persistent for.
            /// </summary>
            [Parameter(ParameterSetName = "User", Mandatory = true, Position = 2)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string Username { get; set; }
        }

        public class SetVDIPersistentGuestProc : BaseProcess<SetVDIPersistentGuestProcModel>
        {
            public SetVDIPersistentGuestProc(Context context) : base(context) { }

            protected override object Run(SetVDIPersistentGuestProcModel model)
            {
                // On failure SetPersGuest fills this through ref, and its text goes into the
                // exception message.
                string error = "";
                // A false result stops the command with a RASException, so nothing is returned.
                if (!RASSession.m_RemoteSettings.SetPersGuest(model.VDIHostId, model.VDIGuestId, model.SiteId, model.Username, ref error))
                {
                    throw new RASException("Failed to set VDI Persistent Guest - " + error, ErrorCategory.InvalidResult);
                }
                // After a success, the site's persistent guests are loaded again and the entry
                // matching both host Id and guest Id is returned.
                return Use(new VDICmdletHelper()).GetListOfVDIPersGuestObj(model.SiteId)
                    .Find(p => p.VDIHostId == model.VDIHostId && p.VDIGuestId == model.VDIGuestId);
            }
        }

        public class RemoveVDIPersistentGuestProcModel : VDIPersistentGuestModel
        {
        }

        public class RemoveVDIPersistentGuestProc : BaseProcess<RemoveVDIPersistentGuestProcModel>
        {
            public RemoveVDIPersistentGuestProc(Context context) : base(context) { }

            protected override object Run(RemoveVDIPersistentGuestProcModel model)
            {
                // Removes the entry identified by host Id, guest Id and site. It returns null, so
                // the cmdlet outputs nothing.
                Use(new VDICmdletHelper()).RemovePersGuestObjByID(model.VDIHostId, model.VDIGuestId, model.SiteId);
                return null;
            }
        }
    }
}
