/*
 * Adds the application-specific fields to a newly created published item. After the
 * PubItemNewCmdlet base fills the common fields, the item is cast to PubApp and receives the
 * target, arguments, start folder, logon start flag and window type.
 */
using System.Management.Automation;

namespace PSAdmin.Commands
{
    public class NewPubAppBase : PubItemNewCmdlet
    {
        #region Parameters

        /* Target */
        [Parameter(Mandatory = true)]
        public string Target { get; set; }

        /* Parameters */
        [Parameter(Mandatory = false)]
        public string Parameters { get; set; }

        /* Start In */
        [Parameter(Mandatory = false)]
        public string StartIn { get; set; }

        /* StartOnLogon */
        [Parameter(Mandatory = false)]
        public SwitchParameter StartOnLogon { get; set; }

        /* Window Type */
        [Parameter(Mandatory = false)]
        public WindowType WinType { get; set; }

        #endregion

        protected  override bool UpdateNewPubItem(ref PubItem pubObj)
        {
            bool retVal = base.UpdateNewPubItem(ref pubObj);

            // If the base step fails, nothing application-specific is applied and its false result
            // is passed back unchanged.
            if (retVal)
            {
                PubApp pubApp = (PubApp)pubObj;
                pubApp.StartOnLogon = StartOnLogon;
                pubApp.WinType = WinType;
                pubApp.Target = Target;
                pubApp.Parameters = Parameters;
                pubApp.StartIn = StartIn;

                // set icon defaults to the default target icon
                if (string.IsNullOrEmpty(Icon))
                {
                    uint iconId = 0;
                    uint hdIconId = 0;
                    // With no icon given, the icon is built from the target file at index 0. If
                    // CreateIcon fails, the icon ids stay as the base step left them.
                    if (CreateIcon(Target, 0u, ref iconId, ref hdIconId, false))
                    {
                        pubObj.IconId = iconId;
                        pubObj.HDIconId = hdIconId;
                    }
                }           
            }            

            return retVal;
        }
        
    }
}
