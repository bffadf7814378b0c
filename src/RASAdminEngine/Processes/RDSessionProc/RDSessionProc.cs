using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Xml;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.RDSessionProc
{
    public class GetRDSessionProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The RDS whose sessions are listed (all RDS of the site when omitted).</para>
        /// </summary>
        [Parameter(Mandatory = false, Position = 0, ParameterSetName = "Source")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Source { get; set; }

        [Parameter(Mandatory = false, Position = 1, ParameterSetName = "Source")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }
    }

    /// <summary>
    /// The user sessions on one RDS or on all RDS of the site, from their status.
    /// </summary>
    public class GetRDSessionProc : BaseProcess<GetRDSessionProcModel>
    {
        public GetRDSessionProc(Context context) : base(context)
        {
        }

        protected override object Run(GetRDSessionProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // With no Source, every RDS of the site is used. Otherwise the one RDS of that name is
            // wrapped as a one-item list, so both cases share the query below.
            List<RASBaseObj> hosts = model.Source == null ? helper.GetListOfListObj(RASObjects.RDS, model.SiteId)
                                                          : new List<RASBaseObj> { helper.GetListObjByName(RASObjects.RDS, model.SiteId, model.Source, false) };
            // Each RDS's status is loaded, and each Session node under Sessions becomes an
            // RDSession tied to that RDS. An RDS with no such nodes adds nothing.
            return hosts.Cast<RDS>().SelectMany(rds => ServerSysInfo.Load(RASObjects.RDS, rds.Id).SelectNodes("Sessions/Session").Cast<XmlNode>()
                                                       .Select(node => new RDSession(rds, node))).ToList();
        }
    }
}
