/*
 * Validates and then issues a power action (start, stop, reset or suspend) on one VDI virtual
 * machine, identified by host, VM id and site or taken from a piped VM. ProcessRecord normalizes
 * both parameter sets into Id, VDIHostId and SiteId and fetches the VM through the inherited
 * GetVMList. It then rejects templates and any action that does not fit the VM's current state,
 * and only after that calls VDIControlGuestAction. Each rejection is a terminating error, so the
 * action runs only after every check passes.
 */
using PSAdmin.Common;
using PSAdmin.Helper;
using System;
using System.Collections.Generic;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    public class VMPowerActionsCmdlet :  VDICmdletHelper
    {
        [Parameter(ParameterSetName = "HostWithVMId", Mandatory = true, Position = 0)]
        public UInt32 VDIHostId { get; set; }
        
        [Parameter(ParameterSetName = "HostWithVMId", Mandatory = true)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public String Id { get; set; }
        
        [Parameter(ParameterSetName = "HostWithVMId", Mandatory = false)]
        [ValidateRange(1, UInt32.MaxValue)]
        public UInt32 SiteId { get; set; }
        
        [Parameter(ParameterSetName = "InputObject", Mandatory = true, ValueFromPipeline = true, Position = 0)]
        public VM InputObject { get; set; }
        
        /// <summary>
        /// This is not a parameter, so its value is set from code rather than from the command
        /// line; ProcessRecord rejects any value other than the four listed actions.
        /// </summary>
        internal VMPowerActions VMAction { get; set; }

        protected override void ProcessRecord()
        {
            switch(this.ParameterSetName)
            {
                case "HostWithVMId": break;
                case "InputObject":
                    // Copying the piped VM's keys into the parameter properties lets both sets
                    // share the lookup and the final action call below.
                    this.Id = this.InputObject.Id;
                    this.VDIHostId = this.InputObject.VDIHostId;
                    this.SiteId = this.InputObject.SiteId;
                    break;
                default:
                    throw new ArgumentException("Bad ParameterSet Name");
            }
            List<VM> vmList = this.GetVMList(this.Id, this.VDIHostId, this.SiteId);
            if (vmList == null || vmList.Count == 0)
            {
                ThrowTerminatingError(new ErrorRecord(new Exception("Specified VM was not found!"), "", ErrorCategory.ObjectNotFound, null));
            }
            // Only the first match is used when the lookup returns several VMs.
            VM vm = vmList[0];
            
            //Check if this VM is VDI Template
            if (vm.IsTemplate)
            {
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Cannot perform power actions on VDI Template VM!"), "", ErrorCategory.InvalidOperation, null));
            }

            switch (this.VMAction)
            {
                case VMPowerActions.Start:
                    if (vm.State == VMState.On)
                    {
                        ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("'Start' power action cannot be performed - VM is already 'Powered On'!"), "", ErrorCategory.InvalidOperation, null));
                    }                  
                    break;
                case VMPowerActions.Stop:
                case VMPowerActions.Reset:
                case VMPowerActions.Suspend:
                    // For example, a VM whose State is anything but On, when asked to Suspend,
                    // stops here with an error that names the Suspend action.
                    if (vm.State != VMState.On)
                    {
                        ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("VM have to be 'Powered On' to perform a '" + VMAction.ToString() + "' power action!"), "", ErrorCategory.InvalidOperation, null));
                    }
                    break;
                default:
                    ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("No power actions was specified for VM!"), "", ErrorCategory.InvalidOperation, null));
                    break;
            }
            //All checks completed, lets perform actions.

            //Perform VM power operations
            VDIControlGuestAction(this.Id, this.VDIHostId, this.SiteId, this.VMAction);
        }
    }
}
