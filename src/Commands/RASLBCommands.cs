/*
 * Two cmdlets over the load-balancing settings object. GetLBCommand fetches it through
 * GetGenObjSettings and writes it to the pipeline when found. SetLBCommand does a
 * read-modify-write. It rejects a call with no parameters, fetches the current object, overlays
 * only the parameters the user supplied, and writes the whole object back through
 * SetGenObjSettings.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;


namespace PSAdmin.Commands
{
    [OutputType(typeof(RASLBSetting))]
    public class GetLBCommand : GenericCmdletHelper
    {

        protected override void ProcessRecord()
        {
            // Passes 0 as the second argument. The cast expects the helper to return either a
            // RASLBSetting or null.
            RASLBSetting lbSett = (RASLBSetting)GetGenObjSettings(typeof(RASLBSetting), 0);
            // When nothing comes back, the cmdlet writes no output and raises no error.
            if (lbSett != null)
            {
                WriteObject(lbSett);
            }
          
        }

    }

    public class SetLBCommand : GenericCmdletHelper
    {
        [Parameter(Mandatory = false)]
        public List<string> CPUExcludeList { get; internal set; }

        [Parameter(Mandatory = false)]
        public bool? Method { get; internal set; }

        [Parameter(Mandatory = false)]
        public bool? CPUCounter { get; internal set; }

        [Parameter(Mandatory = false)]
        public bool? MemoryCounter { get; internal set; }

        [Parameter(Mandatory = false)]
        public bool? SessionsCounter { get; internal set; }

        [Parameter(Mandatory = false)]
        public bool? ReconnectDisconnect { get; internal set; }

        [Parameter(Mandatory = false)]
        public bool? ReconnectUsingIPOnly { get; internal set; }

        [Parameter(Mandatory = false)]
        public bool? ReconnectUser { get; internal set; }

        [Parameter(Mandatory = false)]
        public bool? DisableRDSLB { get; internal set; }

        /// <summary>
        /// PowerShell rejects values outside 20 to 300 before ProcessRecord runs, so for example
        /// -DeadTimeout 10 never reaches UpdateSettings.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(20, 300)]
        public uint? DeadTimeout { get; internal set; }

        /// <summary>
        /// Values outside 1 to 10 fail parameter binding; -RefreshTimeout 5 passes.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(1, 10)]
        public uint? RefreshTimeout { get; internal set; }

        [Parameter(Mandatory = false)]
        public bool? TrigValue { get; internal set; }

        [Parameter(Mandatory = false)]
        public bool? RepLB { get; internal set; }

      
    
        protected override void ProcessRecord()
        {
            // The nested ifs reach the throw only when every parameter is unset, and an empty
            // CPUExcludeList counts as unset. Supplying any single one, for example
            // -RefreshTimeout 5, skips it. ThrowTerminatingError stops the cmdlet, so an empty
            // call never reaches the fetch below.
            if (CPUExcludeList == null || CPUExcludeList.Count == 0)
                if (!Method.HasValue)
                    if (!CPUCounter.HasValue)
                        if (!MemoryCounter.HasValue)
                            if (!SessionsCounter.HasValue)
                                if (!ReconnectDisconnect.HasValue)
                                    if (!ReconnectUsingIPOnly.HasValue)
                                        if (!ReconnectUser.HasValue)
                                            if (!DisableRDSLB.HasValue)
                                                if (!DeadTimeout.HasValue)
                                                    if (!RefreshTimeout.HasValue)
                                                        if (!TrigValue.HasValue)
                                                            if (!RepLB.HasValue)
                                                                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("No Parameters have been specified. Cancelling operation."), "", ErrorCategory.InvalidOperation, null));

            // Unlike GetLBCommand, this passes true as a third argument. The fetched object is the
            // base the changes go onto, so fields not named on the command line keep their stored
            // values.
            RASLBSetting lbSett = (RASLBSetting)GetGenObjSettings(typeof(RASLBSetting),0,true);
            if (lbSett == null)
                ThrowTerminatingError(new ErrorRecord(new Exception("RAS LoadBalancing settings not found"), "", ErrorCategory.ObjectNotFound, null));
            
            // Must run before SetGenObjSettings, because that call writes the whole object,
            // changed and unchanged fields alike.
            UpdateSettings(lbSett);
            SetGenObjSettings(lbSett, 0);
            WriteVerbose("RAS LoadBalancing settings updated");
        }

    
        private void UpdateSettings(RASLBSetting lbSett)
        {
            // An empty list is treated like an omitted one, so the stored exclude list is kept
            // rather than replaced with an empty list.
            if (CPUExcludeList == null || CPUExcludeList.Count == 0){
            }
            else{
                lbSett.CPUExcludeList = CPUExcludeList;
            }
            // Each nullable below follows the same rule: the value is copied only when supplied,
            // and after the HasValue check GetValueOrDefault returns exactly that value.
            if (Method.HasValue){
                lbSett.Method = Method.GetValueOrDefault();
            }
            if (CPUCounter.HasValue){
                lbSett.CPUCounter = CPUCounter.GetValueOrDefault(); 
            }
            if (MemoryCounter.HasValue){
                lbSett.MemoryCounter = MemoryCounter.GetValueOrDefault();
            }
            if (SessionsCounter.HasValue){
                lbSett.SessionsCounter = SessionsCounter.GetValueOrDefault();
            }
            if (ReconnectDisconnect.HasValue){
                lbSett.ReconnectDisconnect = ReconnectDisconnect.GetValueOrDefault(); 
            }
            if (ReconnectUsingIPOnly.HasValue){
                lbSett.ReconnectUsingIPOnly = ReconnectUsingIPOnly.GetValueOrDefault(); 
            }
            if (ReconnectUser.HasValue){
                lbSett.ReconnectUser = ReconnectUser.GetValueOrDefault();
            }
            if (DisableRDSLB.HasValue){
                lbSett.DisableRDSLB = DisableRDSLB.GetValueOrDefault();
            }
            if (DeadTimeout.HasValue){
                lbSett.DeadTimeout = DeadTimeout.GetValueOrDefault();
            }
            if (RefreshTimeout.HasValue){
                lbSett.RefreshTimeout = RefreshTimeout.GetValueOrDefault();
            }
            if (TrigValue.HasValue){
                lbSett.TrigValue = TrigValue.GetValueOrDefault();
            }
            if (RepLB.HasValue){
                lbSett.RepLB = RepLB.GetValueOrDefault();
            }
        }

    }
   
}
