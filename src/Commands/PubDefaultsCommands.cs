/*
 * Reads and writes a site's publishing default settings through the helper's generic settings
 * calls. Get fetches the PubDefaultSettings object for SiteId and writes it to the pipeline. Set
 * refuses to run when no setting parameter is passed. Otherwise it fetches the object with an
 * extra true flag, copies only the passed values onto it and saves it with SetGenObjSettings. If
 * any of those later steps throws, the table is unlocked before the command stops.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using PSAdmin.Commands;

namespace PSAdmin.Commands
{
    //Pub Commands
    [OutputType(typeof(PubDefaultSettings))]
    public class GetPubDefaultsCommand : PubCmdletHelper
    {
        /// <summary>
        /// Has no ValidateRange, so 0 arrives both when it is passed explicitly and when it is left
        /// out; either way it goes to GetGenObjSettings unchanged.
        /// </summary>
        [Parameter(Mandatory = false)]
        public uint SiteId { get; set; }
        
        protected override void ProcessRecord()
        {
            // A direct cast: any other object type throws InvalidCastException, while null passes
            // through and is written to the pipeline as is.
            PubDefaultSettings item = (PubDefaultSettings)this.GetGenObjSettings(typeof(PubDefaultSettings), SiteId);

            WriteObject(item);
        }
    }
    public class SetPubDefaultsCommand : PubCmdletHelper
    {
        [Parameter(Mandatory = false)]
        public uint SiteId { get; set; }
        [Parameter(Mandatory = false)]
        public bool? CreateShortcutOnDesktop { get; set; }
        [Parameter(Mandatory = false)]
        public bool? ReplicateShortcutSettings { get; set; }
        [Parameter(Mandatory = false)]
        public bool? CreateShortcutInStartFolder { get; set; }
        [Parameter(Mandatory = false)]
        public bool? CreateShortcutInStartUpFolder { get; set; }
        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string StartPath { get; set; }
        [Parameter(Mandatory = false)]
        public bool? ReplicateDisplaySettings { get; set; }
        [Parameter(Mandatory = false)]
        public bool? WaitForPrinters { get; set; }
        /// <summary>
        /// Validated to 0 through 99999 inclusive; 0 counts as a passed value and is copied like
        /// any other.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(0, 99999)]
        public uint? WaitForPrintersTimeout { get; set; }
        [Parameter(Mandatory = false)]
        public bool? ReplicateLicenseSettings { get; set; }
        [Parameter(Mandatory = false)]
        public bool? DisableSessionSharing { get; set; }
        [Parameter(Mandatory = false)]
        public bool? OneInstancePerUser { get; set; }
        /// <summary>
        /// Same 0 through 99999 range as WaitForPrintersTimeout, and 0 is copied when passed.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(0, 99999)]
        public uint? ConCurrentLicenses { get; set; }
        [Parameter(Mandatory = false)]
        public LimitNotify? LicenseLimitNotify { get; set; }


        protected override void ProcessRecord()
        {
            // Every setting parameter is tested, so passing only SiteId stops here before the
            // settings are fetched.
            if ((!ReplicateShortcutSettings.HasValue) && (!CreateShortcutOnDesktop.HasValue) &&
                (!CreateShortcutInStartFolder.HasValue) && (!CreateShortcutInStartUpFolder.HasValue) && (String.IsNullOrEmpty(StartPath)) &&
                (!ReplicateDisplaySettings.HasValue) && (!WaitForPrinters.HasValue) && (!WaitForPrintersTimeout.HasValue) &&
                (!ReplicateLicenseSettings.HasValue) && (!DisableSessionSharing.HasValue) && (!OneInstancePerUser.HasValue) && (!ConCurrentLicenses.HasValue) && (!LicenseLimitNotify.HasValue))
            {
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Missing parameters"), "", ErrorCategory.InvalidOperation, null));
            }

            
            //Get 
            PubDefaultSettings item = (PubDefaultSettings)this.GetGenObjSettings(typeof(PubDefaultSettings), SiteId,true);
            // The fetch with the true flag runs before this try, so the catch's UnlockTable covers
            // only the null check, the copying and SetGenObjSettings.
            try
            {



                //Check Results
                if (item == null) ThrowTerminatingError(new ErrorRecord(new Exception("RDS Published Default settings not found"), "", ErrorCategory.ObjectNotFound, null));

                //Set Values
                if (CreateShortcutOnDesktop.HasValue) item.CreateShortcutOnDesktop = CreateShortcutOnDesktop.GetValueOrDefault();
                // Each value is copied only when passed; GetValueOrDefault after a HasValue check
                // returns the passed value itself.
                if (ReplicateShortcutSettings.HasValue) item.ReplicateShortcutSettings = ReplicateShortcutSettings.GetValueOrDefault();
                if (CreateShortcutInStartFolder.HasValue) item.CreateShortcutInStartFolder = CreateShortcutInStartFolder.GetValueOrDefault();
                if (CreateShortcutInStartUpFolder.HasValue) item.CreateShortcutInStartUpFolder = CreateShortcutInStartUpFolder.GetValueOrDefault();
                // Empty StartPath is skipped, though ValidateLength(1, ...) already rejects an
                // empty string at binding.
                if (!String.IsNullOrEmpty(StartPath)) item.StartPath = StartPath;
                if (ReplicateDisplaySettings.HasValue) item.ReplicateDisplaySettings = ReplicateDisplaySettings.GetValueOrDefault();
                if (WaitForPrinters.HasValue) item.WaitForPrinters = WaitForPrinters.GetValueOrDefault();
                if (WaitForPrintersTimeout.HasValue) item.WaitForPrintersTimeout = WaitForPrintersTimeout.GetValueOrDefault();
                if (ReplicateLicenseSettings.HasValue) item.ReplicateLicenseSettings = ReplicateLicenseSettings.GetValueOrDefault();
                if (DisableSessionSharing.HasValue) item.DisableSessionSharing = DisableSessionSharing.GetValueOrDefault();
                if (OneInstancePerUser.HasValue) item.OneInstancePerUser = OneInstancePerUser.GetValueOrDefault();
                if (ConCurrentLicenses.HasValue) item.ConCurrentLicenses = ConCurrentLicenses.GetValueOrDefault();
                if (LicenseLimitNotify.HasValue) item.LicenseLimitNotify = LicenseLimitNotify.GetValueOrDefault();

                //Set to server
                SetGenObjSettings(item, SiteId);
            }
            catch (Exception e)
            {
                // Any exception in the try lands here. The settings table is released first,
                // because ThrowTerminatingError ends the command and nothing after it runs.
                UnlockTable(item);
                ThrowTerminatingError(new ErrorRecord(e, "", ErrorCategory.InvalidOperation, null));
            }
        }
    }
    
}
