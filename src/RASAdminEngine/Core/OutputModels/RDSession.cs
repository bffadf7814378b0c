using System.Xml;
using PSAdmin;

namespace RASAdminEngine.Core.OutputModels
{
    /// <summary>
    /// A user session on an RDS, with the applications running in it, as the RDS status reports it.
    /// </summary>
    public class RDSession : RDSSysInfoSession
    {
        public uint RDSId { get; internal set; }
        public string Server { get; internal set; }
        public string State { get; internal set; }

        internal RDSession(RDS rds, XmlNode node) : base(node)
        {
            RDSId = rds.Id;
            Server = rds.Server;
            RASSerialize.Property(this, true, ref node, "State");
        }
    }
}
