/*
 * Commands for published RDS and VDI desktops. Each process class only ties a shared
 * published-item process, NewPubItemProc or PubItemProc, to a model and to
 * RASPubObjects.RDSDesktop or VDIDesktop; the work happens in those bases. The RDS models add
 * where the desktop is published from. After the base desktop update runs, RDSPublishing.Apply
 * gets the given values and the desktop's current ones, and its result becomes the desktop's
 * PublishFrom. The VDI models add nothing to the desktop base models.
 */
using System.Management.Automation;
using PSAdmin;
using PSAdmin.Commands;
using RASAdminEngine.Core;
using RASAdminEngine.Processes.PubAppProc;
using RASAdminEngine.Processes.PublishingProc;

namespace RASAdminEngine.Processes.PubDesktopProc
{
    public class NewPubRDSDesktopProcModel : NewPubDesktopBase
    {
        /// <summary>
        /// Nullable, so a call that leaves it out passes null to RDSPublishing.Apply rather than a
        /// default PublishFrom value.
        /// </summary>
        [Parameter(Mandatory = false)]
        public PublishFrom? PublishFrom { get; set; }

        [Parameter(Mandatory = false)]
        public uint[] PublishFromServer { get; set; }

        [Parameter(Mandatory = false)]
        public uint[] PublishFromGroup { get; set; }

        protected override bool UpdateNewPubItem(ref PubItem pubObj)
        {
            // The base desktop update runs first, and its result is returned unchanged; the
            // publish-from values are applied after it.
            bool retVal = base.UpdateNewPubItem(ref pubObj);
            PubRDSDesktop desktop = (PubRDSDesktop)pubObj;
            desktop.PublishFrom = RDSPublishing.Apply(PublishFrom, PublishFromServer, PublishFromGroup, desktop.PublishFrom, desktop.PublishFromServer, desktop.PublishFromGroup);
            return retVal;
        }
    }

    public class NewPubRDSDesktopProc : NewPubItemProc<NewPubRDSDesktopProcModel>
    {
        public NewPubRDSDesktopProc(Context context) : base(context, RASPubObjects.RDSDesktop)
        {
        }
    }

    /// <summary>
    /// Get and Remove reuse the shared published-item models; only the object type passed to the
    /// base differs between RDS and VDI.
    /// </summary>
    public class GetPubRDSDesktopProc : PubItemProc<PubItemGetProcModel>
    {
        public GetPubRDSDesktopProc(Context context) : base(context, RASPubObjects.RDSDesktop)
        {
        }
    }

    public class SetPubRDSDesktopProcModel : SetPubDesktopBase
    {
        [Parameter(Mandatory = false)]
        public PublishFrom? PublishFrom { get; set; }

        [Parameter(Mandatory = false)]
        public uint[] PublishFromServer { get; set; }

        [Parameter(Mandatory = false)]
        public uint[] PublishFromGroup { get; set; }

        protected override bool UpdatePubItemEntries(PubItem pubObj)
        {
            bool retVal = base.UpdatePubItemEntries(pubObj);
            PubRDSDesktop desktop = (PubRDSDesktop)pubObj;
            // The same step as in the New model, so creating and changing an RDS desktop treat
            // these three parameters alike.
            desktop.PublishFrom = RDSPublishing.Apply(PublishFrom, PublishFromServer, PublishFromGroup, desktop.PublishFrom, desktop.PublishFromServer, desktop.PublishFromGroup);
            return retVal;
        }
    }

    public class SetPubRDSDesktopProc : PubItemProc<SetPubRDSDesktopProcModel>
    {
        public SetPubRDSDesktopProc(Context context) : base(context, RASPubObjects.RDSDesktop)
        {
        }
    }

    public class RemovePubRDSDesktopProc : PubItemProc<PubItemRemoveProcModel>
    {
        public RemovePubRDSDesktopProc(Context context) : base(context, RASPubObjects.RDSDesktop)
        {
        }
    }

    public class NewPubVDIDesktopProcModel : NewPubDesktopBase
    {
    }

    public class NewPubVDIDesktopProc : NewPubItemProc<NewPubVDIDesktopProcModel>
    {
        public NewPubVDIDesktopProc(Context context) : base(context, RASPubObjects.VDIDesktop)
        {
        }
    }

    public class GetPubVDIDesktopProc : PubItemProc<PubItemGetProcModel>
    {
        public GetPubVDIDesktopProc(Context context) : base(context, RASPubObjects.VDIDesktop)
        {
        }
    }

    public class SetPubVDIDesktopProcModel : SetPubDesktopBase
    {
    }

    public class SetPubVDIDesktopProc : PubItemProc<SetPubVDIDesktopProcModel>
    {
        public SetPubVDIDesktopProc(Context context) : base(context, RASPubObjects.VDIDesktop)
        {
        }
    }

    public class RemovePubVDIDesktopProc : PubItemProc<PubItemRemoveProcModel>
    {
        public RemovePubVDIDesktopProc(Context context) : base(context, RASPubObjects.VDIDesktop)
        {
        }
    }
}
