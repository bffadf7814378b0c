/*
 * Changes a site's default RDS agent settings. It requires at least one setting parameter and
 * fetches the RDSDefaultAgentSettings object with GetDefaultListObject(SiteId, true). If none
 * comes back, it stops with ObjectNotFound. Otherwise it copies only the passed values onto the
 * object and saves it with SetDefaultListObject.
 */
using System;
using System.Management.Automation;
using System.Collections.Generic;
using PSAdmin.Commands;

namespace PSAdmin.Commands
{
    //RDS Commands

    //Set-RDSDefaults

    public class SetRDSAgentDefaultsCommand : BaseCmdletHelper
    {
        /// <summary>
        /// No range check here, so the default 0 goes straight to both GetDefaultListObject and
        /// SetDefaultListObject.
        /// </summary>
        [Parameter(Mandatory = false)]
        public uint SiteId { get; set; }
        [Parameter(Mandatory = false)]
        [ValidateRange(1, Constants.MaxPortRange)]
        public uint? Port { get; set; }
        [Parameter(Mandatory = false)]
        [ValidateRange(1, 1000)]
        public uint? MaxSessions { get; set; }
        [Parameter(Mandatory = false)]
        [ValidateRange(0, 19 * 24 * 60 * 60)]
        public uint? SessionTimeout { get; internal set; }
        [Parameter(Mandatory = false)]
        [ValidateRange(0, 19 * 24 * 60 * 60)]
        public uint? SessionLogoffTimeout { get; internal set; }
        [Parameter(Mandatory = false)]
        public AllowURLAndMailRedirection? AllowURLAndMailRedirection { get; set; }
        [Parameter(Mandatory = false)]
        public bool? AllowRemoteExec { get; set; }
        [Parameter(Mandatory = false)]
        public bool? EnableAppMonitoring { get; set; }
        [Parameter(Mandatory = false)]
        public bool? UseRemoteApps { get; set; }
        protected override void ProcessRecord()
        {
            // Fires only when all eight setting parameters are absent; SiteId alone cannot carry
            // the command past this check.
            if ((!UseRemoteApps.HasValue) && (!EnableAppMonitoring.HasValue) &&
                (!AllowRemoteExec.HasValue) && (!AllowURLAndMailRedirection.HasValue) &&
                (!SessionLogoffTimeout.HasValue) && (!SessionTimeout.HasValue) &&
                (!MaxSessions.HasValue) && (!Port.HasValue))
            {
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Missing parameters"), "", ErrorCategory.InvalidOperation, null));
            }

            //Get Default Settings
            RDSDefaultAgentSettings settings = (RDSDefaultAgentSettings)GetDefaultListObject(SiteId, true);

            //Check Results
            if (settings == null) ThrowTerminatingError(new ErrorRecord(new Exception("RDS Default agent settings not found"), "", ErrorCategory.ObjectNotFound, null));

            //Setup new object values
            if (Port.HasValue) settings.Port = Port.GetValueOrDefault();
            if (MaxSessions.HasValue) settings.MaxSessions = MaxSessions.GetValueOrDefault();
            // A timeout of 0 is a passed value, so it is written rather than skipped.
            if (SessionTimeout.HasValue) settings.SessionTimeout = SessionTimeout.GetValueOrDefault();
            if (SessionLogoffTimeout.HasValue) settings.SessionLogoffTimeout = SessionLogoffTimeout.GetValueOrDefault();
            if (AllowURLAndMailRedirection.HasValue) settings.AllowURLAndMailRedirection = AllowURLAndMailRedirection.GetValueOrDefault();
            if (AllowRemoteExec.HasValue) settings.AllowRemoteExec = AllowRemoteExec.GetValueOrDefault();
            if (EnableAppMonitoring.HasValue) settings.EnableAppMonitoring = EnableAppMonitoring.GetValueOrDefault();
            if (UseRemoteApps.HasValue) settings.UseRemoteApps = UseRemoteApps.GetValueOrDefault();

            //Update Default settings
            SetDefaultListObject(settings, SiteId);
        }
    }
}
