/*
 * Fetches gateway objects and writes them to the pipeline, either by numeric Id or by server name
 * within a site, through lookup helpers inherited from BaseCmdletHelper. ProcessRecord picks the
 * lookup from the bound parameter set and writes nothing when the lookup yields null.
 */
using System;
using System.Management.Automation;
using PSAdmin.Common;
using PSAdmin.Helper;

namespace PSAdmin.Commands
{
    [OutputType(typeof(GW))]
    public class GetGatewayCommand : BaseCmdletHelper
    {
        #region Position 0
        [Parameter(Position = 0, ParameterSetName = "Server", Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public String Server { get; set; }
        [Parameter(ParameterSetName = "Id", Mandatory = false, Position = 0)]
        [ValidateRange(1, UInt32.MaxValue)]
        public UInt32 Id { get; set; }
        #endregion

        #region Position 1
        [Parameter(ParameterSetName = "Server", Mandatory = false, Position = 1)]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }
        #endregion

        #region CMDlet Methods
        protected override void ProcessRecord()
        {
            object obj = null;
            switch (this.ParameterSetName)
            {
                case "Server":
                    // Server stays null when it was not supplied, so the whole gateway list for
                    // SiteId is requested instead of a single name match; an omitted SiteId is
                    // passed as its default of 0.
                    if (Server == null)
                    {
                        obj = GetListOfListObj(RASObjects.GW, SiteId);
                        break;
                    }
                    obj = GetListObjByName(RASObjects.GW, SiteId /* SiteId is also parameter */, Server, false);
                    break;

                case "Id":
                    obj = GetListObjByID(RASObjects.GW, Id, false);
                    break;

                default:
                    throw new ArgumentException("Bad ParameterSet Name");
            }
            if (obj != null)
            {
                WriteObject(obj);
            }
        }
        #endregion
    }
}
