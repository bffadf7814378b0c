using System;
using System.Management.Automation;
using PSAdmin;
using PSAdmin.Commands;
using RASAdminEngine.Core;

namespace RASAdminEngine.Processes
{
    /// <summary>
    /// A process whose model is a cmdlet helper holding the job's logic: it runs the model as its worker.
    /// </summary>
    public abstract class VDIWorkerProc<TModel> : BaseProcess<TModel> where TModel : BaseCmdletHelper
    {
        protected VDIWorkerProc(Context context) : base(context)
        {
        }

        /// <summary>
        /// Nothing is added around Work: the model itself is the worker.
        /// </summary>
        protected override object Run(TModel model)
        {
            return Work(model);
        }
    }

    /// <summary>
    /// Get-VM and the power actions Start/Stop/Suspend/Restart-VM.
    /// </summary>
    public static class VMProc
    {
        public class GetVMProcModel : VDICmdletHelper
        {
            /// <summary>
            /// <para type="description">The ID of the VDI host whose VMs are listed (all VDI hosts of the site when omitted).</para>
            /// </summary>
            [Parameter(Mandatory = false, Position = 0)]
            public uint VDIHostId { get; set; }

            /// <summary>
            /// <para type="description">The ID of one VM.</para>
            /// </summary>
            [Parameter(Mandatory = false)]
            [ValidateLength(1, Constants.MaxLengthString)]
            public string Id { get; set; }

            /// <summary>
            /// <para type="description">The site ID.</para>
            /// </summary>
            [Parameter(Mandatory = false)]
            [ValidateRange(1, UInt32.MaxValue)]
            public uint SiteId { get; set; }

            protected override void ProcessRecord()
            {
                uint hostId = GetBoundParameters().Contains("VDIHostId") ? VDIHostId : uint.MaxValue;
                // An omitted VDIHostId is passed as uint.MaxValue rather than 0, so an explicit 0
                // still reaches GetVMList as 0. The true argument writes each VM as its own
                // pipeline object. An omitted SiteId arrives as 0, since ValidateRange checks only
                // bound values.
                WriteObject(GetVMList(Id, hostId, SiteId), true);
            }
        }

        public class GetVMProc : VDIWorkerProc<GetVMProcModel>
        {
            public GetVMProc(Context context) : base(context) { }
        }

        public class VMPowerActionProcModel : VMPowerActionsCmdlet
        {
        }

        /// <summary>
        /// Runs VMPowerActionsCmdlet with the process's power action.
        /// </summary>
        public abstract class VMPowerActionProc : BaseProcess<VMPowerActionProcModel>
        {
            private readonly VMPowerActions m_Action;

            protected VMPowerActionProc(Context context, VMPowerActions action) : base(context)
            {
                m_Action = action;
            }

            protected override object Run(VMPowerActionProcModel model)
            {
                // The process's fixed action overwrites whatever VMAction the model carried, so
                // each subclass always runs its own action.
                model.VMAction = m_Action;
                return Work(model);
            }
        }

        public class StartVMProc : VMPowerActionProc
        {
            public StartVMProc(Context context) : base(context, VMPowerActions.Start) { }
        }

        public class StopVMProc : VMPowerActionProc
        {
            public StopVMProc(Context context) : base(context, VMPowerActions.Stop) { }
        }

        public class SuspendVMProc : VMPowerActionProc
        {
            public SuspendVMProc(Context context) : base(context, VMPowerActions.Suspend) { }
        }

        public class RestartVMProc : VMPowerActionProc
        {
            /// <summary>
            /// Restart is carried out as VMPowerActions.Reset.
            /// </summary>
            public RestartVMProc(Context context) : base(context, VMPowerActions.Reset) { }
        }
    }
}
