/*
 * Cmdlet that fetches the VDI settings object for one site through GetGenObjSettings and writes it
 * to the pipeline when one is found.
 */
using System.Management.Automation; //PowerShell API

namespace PSAdmin.Commands
{
    [OutputType(typeof(VDISettings))]
    public class GetVDSettingsCommand : VDICmdletHelper
    {
        /// <summary>
        /// ValidateRange runs only when the parameter is given. Omitting it leaves SiteId at 0,
        /// while an explicit -SiteId 0 is rejected.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(1, uint.MaxValue)]
        public uint SiteId { get; set; }

        protected override void ProcessRecord()
        {
            VDISettings vdiSett = (VDISettings)GetGenObjSettings(typeof(VDISettings), SiteId);
            if (vdiSett != null)
            {
                WriteObject(vdiSett);
            }
        }
    }
}
