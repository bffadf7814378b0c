/*
 * Writes the default agent settings object for one site to the pipeline, fetched through
 * GetDefaultListObject from the BaseCmdletHelper base.
 */
using System.Management.Automation;

namespace PSAdmin.Commands
{
    #region CLASS GetRDSAgentDefaultsCommand (Cmdlet Get-RDSDefaultSettings)
    [OutputType(typeof(RDSDefaultAgentSettings))]
    public class GetRDSAgentDefaultsCommand : BaseCmdletHelper
    {
        #region Parameters

        [Parameter(Mandatory = false)]
        public uint SiteId { get; set; }        
        #endregion

        #region Override ProcessRecord
        protected override void ProcessRecord()
        {
            // SiteId is optional and has no range check, so when it is omitted it is passed on as
            // 0.
            WriteObject(GetDefaultListObject(SiteId, false));
        }
        #endregion
    }
    #endregion
}
