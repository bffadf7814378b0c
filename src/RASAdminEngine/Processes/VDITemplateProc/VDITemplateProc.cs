/*
 * Defines the models and processes for VDI templates. They create, list, change and delete
 * templates, edit and list their licence keys, send a template command, and read or write a site's
 * template settings. New and Set derive from VDITemplateSettingsModel, whose Apply copies the
 * shared optional settings onto a template, so both treat those settings alike. Most processes
 * wrap a model in VDIWorkerProc, while InvokeVDITemplateCmdProc and GetVDITemplateSettingsProc run
 * their own code in Run. Changes fetch the template or settings object first, copy only bound
 * parameters onto it and then pass it to an update or set call.
 */
using System;
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;

namespace RASAdminEngine.Processes
{
    /// <summary>
    /// VDI templates, their licence keys and commands, and the VDI template settings.
    /// </summary>
    public static class VDITemplateProc
    {
        /// <summary>
        /// The template settings that New-VDITemplate and Set-VDITemplate take.
        /// </summary>
        public class VDITemplateSettingsModel : VDICmdletHelper
        {
            [Parameter(Mandatory = false)]
            public bool Enabled { get; set; }

            [Parameter(Mandatory = false)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string GuestNamePrefix { get; set; }

            /// <summary>
            /// MaxGuests and PreCreatedGuests have no range attribute, so an explicit 0 is accepted
            /// for either.
            /// </summary>
            [Parameter(Mandatory = false)]
            public uint MaxGuests { get; set; }

            [Parameter(Mandatory = false)]
            public uint PreCreatedGuests { get; set; }

            /// <summary>
            /// Each setting is written only when bound, so a Set that passes just -MaxGuests 10
            /// leaves Enabled, GuestNamePrefix and PreCreatedGuests as the template already had
            /// them.
            /// </summary>
            internal void Apply(VDITemplate template)
            {
                var bound = GetBoundParameters();
                if (bound.Contains("Enabled")) template.Enabled = Enabled;
                if (bound.Contains("GuestNamePrefix")) template.GuestNamePrefix = GuestNamePrefix;
                if (bound.Contains("MaxGuests")) template.MaxGuests = MaxGuests;
                if (bound.Contains("PreCreatedGuests")) template.PreCreatedGuests = PreCreatedGuests;
            }
        }

        public class NewVDITemplateProcModel : VDITemplateSettingsModel
        {
            [Parameter(Mandatory = true, Position = 0)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string Name { get; set; }

            /// <summary>
            /// Name carries no parameter set, so it belongs to every set, while VDIHostId and
            /// VDIGuestId are both mandatory in the Id set.
            /// </summary>
            [Parameter(ParameterSetName = "Id", Mandatory = true)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint VDIHostId { get; set; }

            [Parameter(ParameterSetName = "Id", Mandatory = true)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string VDIGuestId { get; set; }

            [Parameter(Mandatory = false)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }

            /// <summary>
            /// Host and guest IDs are always written, before Apply adds the optional settings; they
            /// are the same values ProcessRecord passes to AddVDITemplateObj.
            /// </summary>
            protected override bool UpdateNewListObject(ref RASBaseObj baseObj)
            {
                VDITemplate template = (VDITemplate)baseObj;
                template.VDIHostId = VDIHostId;
                template.VDIGuestId = VDIGuestId;
                Apply(template);
                return true;
            }

            protected override void ProcessRecord()
            {
                // SiteId is passed as 0 when omitted, since ValidateRange forbids a bound 0.
                WriteObject(AddVDITemplateObj(Name, VDIHostId, SiteId, VDIGuestId));
            }
        }

        /// <summary>
        /// Binds the New model to VDIWorkerProc, whose Run passes the model to Work; every other
        /// *Proc class in this file that wraps a cmdlet model does the same.
        /// </summary>
        public class NewVDITemplateProc : VDIWorkerProc<NewVDITemplateProcModel>
        {
            public NewVDITemplateProc(Context context) : base(context) { }
        }

        public class GetVDITemplateProcModel : VDICmdletHelper
        {
            [Parameter(Position = 0, ParameterSetName = "Name", Mandatory = false)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string Name { get; set; }

            [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint Id { get; set; }

            [Parameter(ParameterSetName = "Name", Mandatory = false, Position = 1)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }

            protected override void ProcessRecord()
            {
                // This makes the same three-way choice as listing pools. The Id set returns one
                // template. An absent Name returns every template of the site, enumerated one by
                // one. A given Name returns that one template.
                if (ParameterSetName == "Id")
                    WriteObject(GetListObjByID(RASObjects.VDITemplate, Id, false));
                else if (Name == null)
                    WriteObject(GetListOfListObj(RASObjects.VDITemplate, SiteId), true);
                else
                    WriteObject(GetListObjByName(RASObjects.VDITemplate, SiteId, Name, false));
            }
        }

        public class GetVDITemplateProc : VDIWorkerProc<GetVDITemplateProcModel>
        {
            public GetVDITemplateProc(Context context) : base(context) { }
        }

        public class SetVDITemplateProcModel : VDITemplateSettingsModel
        {
            [Parameter(Position = 0, ParameterSetName = "Name", Mandatory = true)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string Name { get; set; }

            [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint Id { get; set; }

            [Parameter(ParameterSetName = "Name", Mandatory = false, Position = 1)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }

            [Parameter(Mandatory = false)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string NewName { get; set; }

            /// <summary>
            /// The rename comes first and Apply then copies the other bound settings, so one call
            /// can rename and reconfigure a template.
            /// </summary>
            protected override void UpdateRASObjectEntries(ref RASBaseObj baseObj)
            {
                VDITemplate template = (VDITemplate)baseObj;
                if (GetBoundParameters().Contains("NewName")) template.Name = NewName;
                Apply(template);
            }

            protected override void ProcessRecord()
            {
                // Unlike Get and Remove, these lookups pass true. The fetched template then goes
                // to UpdateVDITemplateObj, which also gets true.
                RASBaseObj template = ParameterSetName == "Id" ? GetListObjByID(RASObjects.VDITemplate, Id, true)
                                                               : GetListObjByName(RASObjects.VDITemplate, SiteId, Name, true);
                UpdateVDITemplateObj(template, true);
            }
        }

        public class SetVDITemplateProc : VDIWorkerProc<SetVDITemplateProcModel>
        {
            public SetVDITemplateProc(Context context) : base(context) { }
        }

        public class RemoveVDITemplateProcModel : VDICmdletHelper
        {
            [Parameter(Position = 0, ParameterSetName = "Name", Mandatory = true)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string Name { get; set; }

            [Parameter(ParameterSetName = "Id", Mandatory = true)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint Id { get; set; }

            [Parameter(ParameterSetName = "Name", Mandatory = false, Position = 1)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }

            protected override void ProcessRecord()
            {
                // Casts to VDITemplate to read Name and Id from the stored template, so the
                // deletion uses its real name even when the caller gave only -Id.
                VDITemplate template = (VDITemplate)(ParameterSetName == "Id" ? GetListObjByID(RASObjects.VDITemplate, Id, false)
                                                                              : GetListObjByName(RASObjects.VDITemplate, SiteId, Name, false));
                DelVDITemplateObj(template.Name, template.Id, false);
            }
        }

        public class RemoveVDITemplateProc : VDIWorkerProc<RemoveVDITemplateProcModel>
        {
            public RemoveVDITemplateProc(Context context) : base(context) { }
        }

        /// <summary>
        /// The licence keys of one template (by ID): Add/Remove change them, Get lists them.
        /// </summary>
        public class VDITemplateLicenseKeyModel : VDICmdletHelper
        {
            [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint Id { get; set; }

            /// <summary>
            /// Empty by default; Add and Remove override it to edit LicKeys, and
            /// UpdateRASObjectEntries below forwards the template it receives to it.
            /// </summary>
            protected virtual void Change(VDITemplate template)
            {
            }

            protected override void UpdateRASObjectEntries(ref RASBaseObj baseObj)
            {
                Change((VDITemplate)baseObj);
            }

            protected override void ProcessRecord()
            {
                // Fetches the template by Id with true and hands it to UpdateVDITemplateObj. Get
                // overrides this method, so Get never reaches Change through this path.
                UpdateVDITemplateObj(GetListObjByID(RASObjects.VDITemplate, Id, true), true);
            }
        }

        public class AddVDITemplateLicenseKeyProcModel : VDITemplateLicenseKeyModel
        {
            [Parameter(Mandatory = true, Position = 1)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string LicenseKey { get; set; }

            [Parameter(Mandatory = false)]
            public uint KeyLimit { get; set; }

            protected override void Change(VDITemplate template)
            {
                // KeyLimit is 0 when not passed. The key and its limit are wrapped in a new
                // VDITemplateLicKey that is appended to the list.
                template.LicKeys.Add(new VDITemplateLicKey(LicenseKey, KeyLimit));
            }
        }

        public class AddVDITemplateLicenseKeyProc : VDIWorkerProc<AddVDITemplateLicenseKeyProcModel>
        {
            public AddVDITemplateLicenseKeyProc(Context context) : base(context) { }
        }

        public class GetVDITemplateLicenseKeyProcModel : VDITemplateLicenseKeyModel
        {
            protected override void ProcessRecord()
            {
                // Reads the template with false, as Get-VDITemplate does, and writes its keys one
                // per output item without changing anything.
                WriteObject(((VDITemplate)GetListObjByID(RASObjects.VDITemplate, Id, false)).LicKeys, true);
            }
        }

        public class GetVDITemplateLicenseKeyProc : VDIWorkerProc<GetVDITemplateLicenseKeyProcModel>
        {
            public GetVDITemplateLicenseKeyProc(Context context) : base(context) { }
        }

        public class RemoveVDITemplateLicenseKeyProcModel : VDITemplateLicenseKeyModel
        {
            [Parameter(Mandatory = true, Position = 1)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string LicenseKey { get; set; }

            protected override void Change(VDITemplate template)
            {
                // Uses ==, an ordinal and case-sensitive match, unlike the case-insensitive pool
                // member match. Every equal key is removed, and a count of 0 is reported as
                // ObjectNotFound.
                if (template.LicKeys.RemoveAll(k => k.LicenseKey == LicenseKey) == 0)
                {
                    ThrowTerminatingError(new ErrorRecord(new ArgumentException("License key " + LicenseKey + " was not found"), "", ErrorCategory.ObjectNotFound, null));
                }
            }
        }

        public class RemoveVDITemplateLicenseKeyProc : VDIWorkerProc<RemoveVDITemplateLicenseKeyProcModel>
        {
            public RemoveVDITemplateLicenseKeyProc(Context context) : base(context) { }
        }

        /// <summary>
        /// Derives from BaseProcModel rather than a cmdlet helper: its process calls the remote
        /// settings itself instead of handing the model to Work, so the model only carries the
        /// template Id and the command.
        /// </summary>
        public class InvokeVDITemplateCmdProcModel : BaseProcModel
        {
            [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint Id { get; set; }

            [Parameter(Mandatory = true, Position = 1)]
            public VDITemplateCmd Command { get; set; }
        }

        public class InvokeVDITemplateCmdProc : BaseProcess<InvokeVDITemplateCmdProcModel>
        {
            public InvokeVDITemplateCmdProc(Context context) : base(context) { }

            protected override object Run(InvokeVDITemplateCmdProcModel model)
            {
                string error = "";
                // The command enum is sent as its underlying number. The call signals failure by
                // returning false and fills error through ref, and that text goes into the
                // RASException message. On success Run returns null, so nothing is written to
                // output.
                if (!RASSession.m_RemoteSettings.VDITemplateCmd(model.Id, (uint)model.Command, ref error))
                {
                    throw new RASException("Failed to send template command " + model.Command + " - " + error, ErrorCategory.InvalidOperation);
                }
                return null;
            }
        }

        public class GetVDITemplateSettingsProc : BaseProcess<VDIGuestProc.GetVDIProcModel>
        {
            public GetVDITemplateSettingsProc(Context context) : base(context) { }

            /// <summary>
            /// Borrows the Get-VDI model from VDIGuestProc only for its SiteId. A fresh
            /// VDICmdletHelper is passed through Use and reads the VDITemplateSettings object for
            /// that site.
            /// </summary>
            protected override object Run(VDIGuestProc.GetVDIProcModel model)
            {
                return Use(new VDICmdletHelper()).GetGenObjSettings(typeof(VDITemplateSettings), model.SiteId);
            }
        }

        /// <summary>
        /// Edits the site-wide template settings rather than one template. SiteId, 0 when omitted,
        /// is passed to both the read and the write, so they target the same site.
        /// </summary>
        public class SetVDITemplateSettingsProcModel : VDICmdletHelper
        {
            [Parameter(Mandatory = false)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }

            [Parameter(Mandatory = false)]
            public uint FailTimeHrs { get; set; }

            [Parameter(Mandatory = false)]
            public bool ReplicateVDITemplateSettings { get; set; }

            protected override void ProcessRecord()
            {
                var bound = GetBoundParameters();
                // The check runs before anything is read, so a bad value stops the command with
                // InvalidArgument. The NEVER value is accepted even though it lies outside the
                // MIN..MAX range, and an omitted FailTimeHrs skips the check.
                if (bound.Contains("FailTimeHrs") && FailTimeHrs != VDITemplateSettings.FAIL_TIME_DURATION_NEVER &&
                    (FailTimeHrs < VDITemplateSettings.FAIL_TIME_DURATION_MIN || FailTimeHrs > VDITemplateSettings.FAIL_TIME_DURATION_MAX))
                {
                    ThrowTerminatingError(new ErrorRecord(new ArgumentException("FailTimeHrs must be " + VDITemplateSettings.FAIL_TIME_DURATION_NEVER + " (never) or from " +
                        VDITemplateSettings.FAIL_TIME_DURATION_MIN + " to " + VDITemplateSettings.FAIL_TIME_DURATION_MAX), "", ErrorCategory.InvalidArgument, null));
                }

                // Fetching the current settings first means unbound fields keep their values when
                // SetGenObjSettings writes the whole object back.
                VDITemplateSettings sett = (VDITemplateSettings)GetGenObjSettings(typeof(VDITemplateSettings), SiteId, true);
                // FailTime is held in seconds, so -FailTimeHrs 2 becomes 2 * 60 * 60 = 7200.
                if (bound.Contains("FailTimeHrs")) sett.FailTime = FailTimeHrs * 60 * 60;
                if (bound.Contains("ReplicateVDITemplateSettings")) sett.ReplicateVDITemplateSettings = ReplicateVDITemplateSettings;
                SetGenObjSettings(sett, SiteId);
            }
        }

        public class SetVDITemplateSettingsProc : VDIWorkerProc<SetVDITemplateSettingsProcModel>
        {
            public SetVDITemplateSettingsProc(Context context) : base(context) { }
        }
    }
}
