/*
 * Deletes one administrator account and passes the ForceDelete switch to DelAdminObj of the
 * AdminCmdletHelper base. The account is chosen by name, by Id, or as a RASAdmin object from the
 * pipeline. The Name and Id sets first resolve the object with a lookup, and a null lookup result
 * skips the delete.
 */
using System;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    #region CLASS RemoveRASAdminCommand (Cmdlet Remove-RASAdminAccount)
    public class RemoveRASAdminCommand : AdminCmdletHelper
    {
        #region Parameters

        // SetName Parameter
        [Parameter(ParameterSetName = "Name", Mandatory = true, Position = 0)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        // SetId Parameter
        [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
        [ValidateRange(1, uint.MaxValue)]
        public uint Id { get; set; }

        // SetInputObject Parameter
        [Parameter(ParameterSetName = "InputObject", Mandatory = true,  
            ValueFromPipeline = true, Position = 0)]
        public RASAdmin InputObject { get; set; }

        // ForceDelete Parameter
        [Parameter(Mandatory = false)]
        public SwitchParameter ForceDelete { get; set; }

        #endregion

        #region Override Methods

        // Override ProcessRecord
        protected override void ProcessRecord()
        {         
            // ProcessRecord runs once per piped object, so piping several admins removes each in
            // turn.
            switch (ParameterSetName)
            {
                case "Name":
                    {
                        RASAdmin admin = (RASAdmin)GetAdminObjByName(RASObjects.Admin, Name, false);

                        if (admin != null)
                            DelAdminObj(admin, ForceDelete);
                    }
                    break;
                case "Id":
                    {
                        RASAdmin admin = (RASAdmin)GetAdminObjByID(RASObjects.Admin, Id, false);

                        if (admin != null)
                            DelAdminObj(admin, ForceDelete);
                    }
                    break;
                case "InputObject":                    
                    // Piped objects go straight to the delete, with no fresh lookup by name or Id.
                    DelAdminObj(InputObject, ForceDelete);
                    break;
                default:
                    throw new ArgumentException("Bad ParameterSet Name");                
            }
        }

        #endregion
    }
    #endregion
}
