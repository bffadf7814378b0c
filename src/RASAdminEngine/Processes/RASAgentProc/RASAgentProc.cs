/*
 * Runs agent commands on the farm's servers through one remote call, RASAgents.Run. It sends the
 * server name, site, server type, command number and an optional value, and returns the Agent
 * nodes of the reply. The models carry the server selection, and each process class picks a
 * command. Info results become RASAgentInfo objects and RetrieveLogs results become log text. A
 * failed remote call surfaces as a RASException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Xml;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.RASAgentProc
{
    /// <summary>
    /// The agent commands the farm runs (Info only reads).
    /// </summary>
    internal enum RASAgentCmd : uint
    {
        /// <summary>
        /// Each value is cast to uint and sent as the command number, so changing a value here
        /// changes what reaches RASAgentCmd.
        /// </summary>
        Info = 0,
        Remove = 1,
        Update = 2,
        SetLogLevel = 3,
        ClearLogs = 4,
        RetrieveLogs = 5,
    }

    /// <summary>
    /// The agents of a server (by name and site; of one server type if given).
    /// </summary>
    public class ExecuteRASAgentProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Server")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Server { get; set; }

        /// <summary>
        /// SiteId stays 0 when it is not passed, because ValidateRange only checks values that are
        /// bound.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }

        [Parameter(Mandatory = false)]
        public RASServerType ServerType { get; set; }

        /// <summary>
        /// value only matters for commands that take one, such as SetLogLevel; the others pass the
        /// default 0.
        /// </summary>
        internal XmlNodeList Run(RASAgentCmd command, uint value = 0)
        {
            return RASAgents.Run(Server, SiteId, ServerType, command, value);
        }
    }

    /// <summary>
    /// All agents (of one server type if given), or those of a server.
    /// </summary>
    public class GetRASAgentProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Server")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Server { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }

        /// <summary>
        /// ServerType belongs to both parameter sets, so it can filter all agents without a server
        /// or narrow one server's agents. In the ServerType set, Server stays null.
        /// </summary>
        [Parameter(Mandatory = false, ParameterSetName = "ServerType")]
        [Parameter(Mandatory = false, ParameterSetName = "Server")]
        public RASServerType ServerType { get; set; }
    }

    internal static class RASAgents
    {
        /// <summary>
        /// Runs the command on the agents chosen; returns them as the farm reports them after it.
        /// </summary>
        internal static XmlNodeList Run(string server, uint siteId, RASServerType serverType, RASAgentCmd command, uint value = 0)
        {
            XmlDocument xmlDoc = new XmlDocument();
            string error = "";
            // A null server, as GetRASAgentProcModel leaves it in the ServerType set, is sent as
            // "". The command name enters the message through enum ToString, e.g. "Failed to run
            // ClearLogs on RAS agent - ...".
            if (!RASSession.m_RemoteSettings.RASAgentCmd(server ?? "", siteId, (uint)serverType, (uint)command, value, ref xmlDoc, ref error))
            {
                throw new RASException("Failed to run " + command + " on RAS agent - " + error, ErrorCategory.InvalidResult);
            }
            // Only the direct Agent children of the root element are returned; a reply with none
            // yields an empty node list.
            return xmlDoc.DocumentElement.SelectNodes("Agent");
        }
    }

    public class BaseRASAgentLogProcModel : ExecuteRASAgentProcModel
    {
    }

    public class RetrieveRASAgentLogProcModel : BaseRASAgentLogProcModel
    {
    }

    public class SetRASAgentLogLevelProcModel : BaseRASAgentLogProcModel
    {
        /// <summary>
        /// <para type="description">The agent's new log level.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 1)]
        public RASAgentLogLevel LogLevel { get; set; }
    }

    public class GetRASAgentProc : BaseProcess<GetRASAgentProcModel>
    {
        public GetRASAgentProc(Context context) : base(context)
        {
        }

        protected override object Run(GetRASAgentProcModel model)
        {
            // Always sends Info and turns each Agent node into a RASAgentInfo, so a reply with no
            // agents gives an empty list, not null.
            return RASAgents.Run(model.Server, model.SiteId, model.ServerType, RASAgentCmd.Info).Cast<XmlNode>().Select(a => new RASAgentInfo(a)).ToList();
        }
    }

    public class RemoveRASAgentProc : BaseProcess<ExecuteRASAgentProcModel>
    {
        public RemoveRASAgentProc(Context context) : base(context)
        {
        }

        protected override object Run(ExecuteRASAgentProcModel model)
        {
            return model.Run(RASAgentCmd.Remove);
        }
    }

    public class UpdateRASAgentProc : BaseProcess<ExecuteRASAgentProcModel>
    {
        public UpdateRASAgentProc(Context context) : base(context)
        {
        }

        protected override object Run(ExecuteRASAgentProcModel model)
        {
            return model.Run(RASAgentCmd.Update);
        }
    }

    public class SetRASAgentLogLevelProc : BaseProcess<SetRASAgentLogLevelProcModel>
    {
        public SetRASAgentLogLevelProc(Context context) : base(context)
        {
        }

        protected override object Run(SetRASAgentLogLevelProcModel model)
        {
            // The log level's enum number travels as the value argument; the other commands send
            // 0.
            return model.Run(RASAgentCmd.SetLogLevel, (uint)model.LogLevel);
        }
    }

    public class ClearRASAgentLogProc : BaseProcess<BaseRASAgentLogProcModel>
    {
        public ClearRASAgentLogProc(Context context) : base(context)
        {
        }

        protected override object Run(BaseRASAgentLogProcModel model)
        {
            return model.Run(RASAgentCmd.ClearLogs);
        }
    }

    /// <summary>
    /// The logs of the agents chosen: one text an agent.
    /// </summary>
    public class RetrieveRASAgentLogProc : BaseProcess<RetrieveRASAgentLogProcModel>
    {
        public RetrieveRASAgentLogProc(Context context) : base(context)
        {
        }

        protected override object Run(RetrieveRASAgentLogProcModel model)
        {
            // Each agent's Log child element holds its log text.
            List<string> logs = model.Run(RASAgentCmd.RetrieveLogs).Cast<XmlNode>().Select(a => a["Log"].InnerText).ToList();
            // A single agent's log comes back as a plain string, while zero or several come back
            // as a List<string>, so callers must handle both shapes.
            return logs.Count == 1 ? (object)logs[0] : logs;
        }
    }
}
