/*
 * Looks up administrator accounts and writes the result to the pipeline, either one account by
 * name, one by numeric Id, or the whole list. The lookups come from the AdminCmdletHelper base and
 * are each called with the RASObjects.Admin kind. This class only picks which lookup to run from
 * the chosen parameter set.
 */
using System;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    #region CLASS GetRASAdminCommand (Cmdlet Get-RASAdminAccount)
    [OutputType(typeof(RASAdmin))]
    public class GetRASAdminCommand : AdminCmdletHelper
    {
        #region Parameters

        // Name Parameter
        [Parameter(Position = 0, ParameterSetName = "Name", Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        // SetId Parameter
        [Parameter(ParameterSetName = "Id", Mandatory = false, Position = 0)]
        [ValidateRange(1, uint.MaxValue)]
        public uint Id { get; set; }

        #endregion
       
        #region Override ProcessRecord
        protected override void ProcessRecord()
        {           
            object retObj = null;
            switch (ParameterSetName)
            {
                case "Name":                    
                    // Name is validated to at least one character, so null here means the
                    // parameter was not supplied. In that case the full admin list is returned
                    // instead of a single match.
                    if (Name == null)
                        retObj = GetListOfAdminObj(RASObjects.Admin);
                    else
                        retObj = GetAdminObjByName(RASObjects.Admin, Name, false);
                    break;
                case "Id":
                    retObj = GetAdminObjByID(RASObjects.Admin, Id, false);
                    break;
                default:
                    throw new ArgumentException("Bad ParameterSet Name");                
            }

            // A lookup that finds nothing yields null, and then nothing is written.
            if (retObj != null)
                WriteObject(retObj);
        }
        #endregion
    }
    #endregion GetRASAdminCommand
}
