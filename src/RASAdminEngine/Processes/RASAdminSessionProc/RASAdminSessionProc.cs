/*
 * Lists administrator sessions and runs a command on one of them, both through
 * RASSession.m_RemoteSettings. The getter fills an XmlDocument from GetAdminSessions and turns
 * each Session child of its root into a RASAdminSession. The invoker sends the session ID and the
 * command's numeric value to AdminSessionCmd. In both, a false return becomes a RASException that
 * carries the error text the call filled in.
 */
using System.Collections.Generic;
using System.Management.Automation;
using System.Xml;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Interface;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.RASAdminSessionProc
{
    /// <summary>
    /// Commands on an administrator's session.
    /// </summary>
    public enum RASAdminSessionCmd : uint
    {
        /// <summary>
        /// Run casts the enum to uint, so 0 is the value AdminSessionCmd receives for a log-off.
        /// </summary>
        LogOff = 0,
    }

    /// <summary>
    /// The sessions of the administrators logged on to the farm, this one included.
    /// </summary>
    public class GetRASAdminSessionProc : BaseProcess
    {
        public GetRASAdminSessionProc(Context context) : base(context)
        {
        }

        protected override object Process(IInputModel model)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Starts empty and is filled through ref only when the remote call has something to
            // report.
            string error = "";
            if (!RASSession.m_RemoteSettings.GetAdminSessions(ref xmlDoc, ref error))
            {
                throw new RASException("Failed to retrieve administrator sessions - " + error, ErrorCategory.InvalidResult);
            }
            List<RASAdminSession> sessions = new List<RASAdminSession>();
            // Only direct Session children of the root are read, so a root without any gives an
            // empty list rather than null.
            foreach (XmlNode session in xmlDoc.DocumentElement.SelectNodes("Session"))
            {
                sessions.Add(new RASAdminSession(session));
            }
            return sessions;
        }
    }

    public class InvokeRASAdminSessionProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The ID of the administrator's session.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0)]
        [ValidateRange(1, uint.MaxValue)]
        public uint Id { get; set; }

        /// <summary>
        /// <para type="description">The command to run on the session.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 1)]
        public RASAdminSessionCmd Command { get; set; }
    }

    public class InvokeRASAdminSessionProc : BaseProcess<InvokeRASAdminSessionProcModel>
    {
        public InvokeRASAdminSessionProc(Context context) : base(context)
        {
        }

        protected override object Run(InvokeRASAdminSessionProcModel model)
        {
            string error = "";
            // Id is at least 1 because of the range check on the model, and LogOff goes out as 0.
            if (!RASSession.m_RemoteSettings.AdminSessionCmd(model.Id, (uint)model.Command, ref error))
            {
                throw new RASException("Failed to run " + model.Command + " on administrator session " + model.Id + " - " + error, ErrorCategory.InvalidResult);
            }
            // On success nothing is returned, so the command writes no output.
            return null;
        }
    }
}
