/*
 * Completes a newly created published desktop once the PubItemNewCmdlet base has filled the common
 * fields. It checks the size parameters, turns them into item fields with TranslateDesktopSize,
 * then sets the logon start and multi-monitor options on the PubDesktop.
 */
using System;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    public class NewPubDesktopBase : PubItemNewCmdlet
    {
        #region Parameters

        /* StartOnLogon */
        [Parameter(Mandatory = false)]
        public SwitchParameter StartOnLogon { get; set; }

        /* Desktop Size */
        [Parameter(Mandatory = false)]
        public DesktopSizes DesktopSize { get; set; } = DesktopSizes.FullScreen;

        /* Width */
        [Parameter(Mandatory = false)]
        [ValidateRange(200, 4096)] 
        public uint Width { get; set; }

        /* Height */
        [Parameter(Mandatory = false)]
        [ValidateRange(200, 4096)] 
        public uint Height { get; set; }

        /* Allow Multi Monitor */
        [Parameter(Mandatory = false)]
        public AllowMultiMonitor MultiMonitor { get; set; } = AllowMultiMonitor.UseClientSettings;

        #endregion

        protected  override bool UpdateNewPubItem(ref PubItem pubObj)
        {
            bool retVal = base.UpdateNewPubItem(ref pubObj);

            // An unset Width or Height stays 0, so the check below only trips when both are given.
            // For example, -Width 800 -Height 600 with the default FullScreen size ends the
            // command with an error, while the same values with Custom pass through.
            if (retVal)
            { 
                // custom desktop size check
                if (Width > 0 && Height > 0 && DesktopSize != DesktopSizes.Custom)
                    ThrowTerminatingError(new ErrorRecord(new ArgumentException("Invalid parameters received: Width and Height can only be set with 'Custom' desktop size!"), string.Empty, ErrorCategory.InvalidArgument, null));

                // return status of function
                if (!TranslateDesktopSize(DesktopSize, Width, Height, ref pubObj))
                    return false;               

                // Application specific values
                PubDesktop pubDesktop = (PubDesktop)pubObj;
                // Reached only when TranslateDesktopSize succeeded; if it fails, false is returned
                // and these options are left unset.
                pubDesktop.StartOnLogon = StartOnLogon;
                pubDesktop.AllowMultiMonitor = MultiMonitor;
            }

            return retVal;
        }
    } 
}
