/*
 * Applies desktop-specific changes to an existing published item after the PubConnItemSetCmdlet
 * base has applied its own. Every parameter is nullable, so an omitted one leaves the PubDesktop
 * value as it is. Size changes go through TranslateDesktopSize before the multi-monitor option is
 * considered.
 */
using System;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    public class SetPubDesktopBase : PubConnItemSetCmdlet
    {
        #region Parameters

        /* Width */
        [Parameter(Mandatory = false)]
        [ValidateRange(200, 4096)] 
        public uint? Width { get; set; }

        /* Height */
        [Parameter(Mandatory = false)]
        [ValidateRange(200, 4096)]  
        public uint? Height { get; set; }

        /* Desktop Size */
        [Parameter(Mandatory = false)]
        public DesktopSizes? DesktopSize { get; set; }

        /* Allow Multi Monitor */
        [Parameter(Mandatory = false)]
        public AllowMultiMonitor? MultiMonitor { get; set; }

        #endregion


        protected override bool UpdatePubItemEntries(PubItem pubObj)
        {
            // Desktop updates are skipped when the base update fails.
            return base.UpdatePubItemEntries(pubObj) && UpdatePubDesktopEntries(ref pubObj);
        }

        /// <summary>
        /// Example: -Width 1024 -Height 768 ends the command when -DesktopSize is missing or is
        /// anything but Custom. A width or height that was not given is passed to
        /// TranslateDesktopSize as 0.
        /// </summary>
        protected virtual bool UpdatePubDesktopEntries(ref PubItem pubObj)
        {
            // custom desktop size check
            if (Width != null && Width > 0 && Height != null && Height > 0 &&
                (DesktopSize == null || DesktopSize != DesktopSizes.Custom))
                ThrowTerminatingError(new ErrorRecord(new ArgumentException("Invalid parameters received: Width and Height can only be set with 'Custom' desktop size!"), string.Empty, ErrorCategory.InvalidArgument, null));

            // return status of function
            if (DesktopSize != null && !TranslateDesktopSize((DesktopSizes)DesktopSize, Width.GetValueOrDefault(), Height.GetValueOrDefault(), ref pubObj))
                return false;           
            
            // Application specific values
            PubDesktop pubDesktop = (PubDesktop)pubObj;            
            // MultiMonitor is checked against the item as it stands after any size change in this
            // same call. It is accepted only when the item's width and height are 0 and
            // UseAvailableArea is off.
            if (MultiMonitor != null)
            {
                if (pubDesktop.Width == 0 && pubDesktop.Height == 0 && !pubDesktop.UseAvailableArea)
                    pubDesktop.AllowMultiMonitor = (AllowMultiMonitor)MultiMonitor;
                else
                    ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("MultiMonitor cannot be updated unless desktop size is set to fullscreen!"), string.Empty, ErrorCategory.InvalidOperation, null));
            }
            return true;
        }
    }
}
