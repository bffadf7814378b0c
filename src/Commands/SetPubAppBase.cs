/*
 * Applies application-specific changes to an existing published item after the
 * PubConnItemSetCmdlet base has applied its own. Only parameters that were actually given replace
 * the PubApp's values.
 */
using System;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    public class SetPubAppBase : PubConnItemSetCmdlet
    {
        #region Parameters

        /* Target */
        [Parameter(Mandatory = false)]
        public string Target { get; set; }

        /* Parameters */
        [Parameter(Mandatory = false)]
        public string Parameters { get; set; }

        /* Start In */
        [Parameter(Mandatory = false)]
        public string StartIn { get; set; }

        /* Window Type */
        [Parameter(Mandatory = false)]
        public WindowType? WinType { get; set; }

        #endregion

        protected override bool UpdatePubItemEntries(PubItem pubObj)
        {
            // The && keeps UpdatePubAppEntries from running when the base update fails.
            return base.UpdatePubItemEntries(pubObj) && UpdatePubAppEntries(ref pubObj);
        }

        protected virtual bool UpdatePubAppEntries(ref PubItem pubObj)
        {
            // WinType is nullable, so omitting it keeps the current window type. The strings are
            // copied only when non-empty, so an empty value also leaves the current one in place.
            PubApp pubApp = (PubApp)pubObj;

            // update additional settings
            if (WinType != null)
                pubApp.WinType = (WindowType)WinType;
            if (!string.IsNullOrEmpty(Target))
                pubApp.Target = Target;
            if (!string.IsNullOrEmpty(Parameters))
                pubApp.Parameters = Parameters;
            if (!string.IsNullOrEmpty(StartIn))
                pubApp.StartIn = StartIn;           

            return true;
        }
   }
}
