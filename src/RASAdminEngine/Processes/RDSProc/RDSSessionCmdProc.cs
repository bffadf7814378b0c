using System;
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;

namespace RASAdminEngine.Processes.RDSProc
{
    /// <summary>
    /// Commands on a user session on an RDS.
    /// </summary>
    public enum RDSSessionCmd : uint
    {
        LogOff = 0,
        Disconnect = 1,
    }

    /// <summary>
    /// Commands on a process running on an RDS.
    /// </summary>
    public enum RDSProcessCmd : uint
    {
        Kill = 0,
    }

    public class InvokeRDSSessionProcModel : RDSProcModel
    {
        [Parameter(Mandatory = true)]
        public uint SessionId { get; set; }

        [Parameter(Mandatory = true)]
        public RDSSessionCmd Command { get; set; }
    }

    /// <summary>
    /// Logs off or disconnects a user session on an RDS (Get-RDSession and Get-RDSStatus show its sessions).
    /// </summary>
    public class InvokeRDSSessionProc : BaseProcess<InvokeRDSSessionProcModel>
    {
        public InvokeRDSSessionProc(Context context) : base(context)
        {
        }

        protected override object Run(InvokeRDSSessionProcModel model)
        {
            RDS rds = model.Find(Use(new BaseCmdletHelper()));
            string error = "";
            if (!RASSession.m_RemoteSettings.RDSSessionCmd(rds.Id, model.SessionId, (uint)model.Command, ref error))
            {
                throw new RASException("Failed to send session command " + model.Command + " - " + error, ErrorCategory.InvalidOperation);
            }
            return null;
        }
    }

    public class InvokeRDSProcessProcModel : RDSProcModel
    {
        [Parameter(Mandatory = true)]
        public uint ProcessId { get; set; }

        [Parameter(Mandatory = true)]
        public RDSProcessCmd Command { get; set; }
    }

    /// <summary>
    /// Ends a process running in a user session on an RDS.
    /// </summary>
    public class InvokeRDSProcessProc : BaseProcess<InvokeRDSProcessProcModel>
    {
        public InvokeRDSProcessProc(Context context) : base(context)
        {
        }

        protected override object Run(InvokeRDSProcessProcModel model)
        {
            RDS rds = model.Find(Use(new BaseCmdletHelper()));
            string error = "";
            if (!RASSession.m_RemoteSettings.RDSProcessCmd(rds.Id, model.ProcessId, (uint)model.Command, ref error))
            {
                throw new RASException("Failed to send process command " + model.Command + " - " + error, ErrorCategory.InvalidOperation);
            }
            return null;
        }
    }
}
