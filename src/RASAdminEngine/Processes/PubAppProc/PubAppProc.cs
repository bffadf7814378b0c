/*
 * Runs the cmdlets for published RDS and VDI applications, and for two parts of a published
 * application: the per-server attributes of an RDS application and its file extensions. The New
 * and Set models for RDS applications let the base model update the item first, then apply the
 * publishing source through RDSPublishing.Apply. The attribute and extension models are
 * SetPubItemFilter models whose UpdatePubItemFilterEntries edits lists held by PubObj in place.
 * For file extensions, one model serves add, set and remove. Each process writes its change letter
 * into the model before calling the base Run, and the model reads that letter while editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using PSAdmin;
using PSAdmin.Commands;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PublishingProc;

namespace RASAdminEngine.Processes.PubAppProc
{
    /// <summary>
    /// The RDS hosts or groups an RDS application or desktop is published from.
    /// </summary>
    internal static class RDSPublishing
    {
        /// <summary>
        /// Only a non-null array replaces a list, and it does so in place on the item's own list.
        /// For example, servers {3, 5} turn [1] into [3, 5], an empty array clears it, and null
        /// keeps [1]. The mode falls back to current when from is null.
        /// </summary>
        internal static PublishFrom Apply(PublishFrom? from, uint[] servers, uint[] groups, PublishFrom current, List<uint> serverList, List<uint> groupList)
        {
            if (servers != null)
            {
                serverList.Clear();
                serverList.AddRange(servers);
            }
            if (groups != null)
            {
                groupList.Clear();
                groupList.AddRange(groups);
            }
            return from ?? current;
        }
    }

    public class NewPubRDSAppProcModel : NewPubAppBase
    {
        [Parameter(Mandatory = false)]
        public PublishFrom? PublishFrom { get; set; }

        [Parameter(Mandatory = false)]
        public uint[] PublishFromServer { get; set; }

        [Parameter(Mandatory = false)]
        public uint[] PublishFromGroup { get; set; }

        protected override bool UpdateNewPubItem(ref PubItem pubObj)
        {
            // The base update runs first, so the publishing values given here are applied after
            // it.
            bool retVal = base.UpdateNewPubItem(ref pubObj);
            // The cast assumes an RDS application, the kind NewPubRDSAppProc passes to its base.
            PubRDSApp app = (PubRDSApp)pubObj;
            app.PublishFrom = RDSPublishing.Apply(PublishFrom, PublishFromServer, PublishFromGroup, app.PublishFrom, app.PublishFromServer, app.PublishFromGroup);
            return retVal;
        }
    }

    public class NewPubRDSAppProc : NewPubItemProc<NewPubRDSAppProcModel>
    {
        public NewPubRDSAppProc(Context context) : base(context, RASPubObjects.RDSApp)
        {
        }
    }

    public class GetPubRDSAppProc : PubItemProc<PubItemGetProcModel>
    {
        public GetPubRDSAppProc(Context context) : base(context, RASPubObjects.RDSApp)
        {
        }
    }

    public class SetPubRDSAppProcModel : SetPubAppBase
    {
        [Parameter(Mandatory = false)]
        public PublishFrom? PublishFrom { get; set; }

        [Parameter(Mandatory = false)]
        public uint[] PublishFromServer { get; set; }

        [Parameter(Mandatory = false)]
        public uint[] PublishFromGroup { get; set; }

        protected override bool UpdatePubItemEntries(PubItem pubObj)
        {
            // Same order as for a new item: base entries first, then the publishing source; an
            // unbound PublishFrom or array leaves the stored value.
            bool retVal = base.UpdatePubItemEntries(pubObj);
            PubRDSApp app = (PubRDSApp)pubObj;
            app.PublishFrom = RDSPublishing.Apply(PublishFrom, PublishFromServer, PublishFromGroup, app.PublishFrom, app.PublishFromServer, app.PublishFromGroup);
            return retVal;
        }
    }

    public class SetPubRDSAppProc : PubItemProc<SetPubRDSAppProcModel>
    {
        public SetPubRDSAppProc(Context context) : base(context, RASPubObjects.RDSApp)
        {
        }
    }

    public class RemovePubRDSAppProc : PubItemProc<PubItemRemoveProcModel>
    {
        public RemovePubRDSAppProc(Context context) : base(context, RASPubObjects.RDSApp)
        {
        }
    }

    public class NewPubVDIAppProcModel : NewPubAppBase
    {
    }

    public class NewPubVDIAppProc : NewPubItemProc<NewPubVDIAppProcModel>
    {
        public NewPubVDIAppProc(Context context) : base(context, RASPubObjects.VDIApp)
        {
        }
    }

    public class GetPubVDIAppProc : PubItemProc<PubItemGetProcModel>
    {
        public GetPubVDIAppProc(Context context) : base(context, RASPubObjects.VDIApp)
        {
        }
    }

    public class SetPubVDIAppProcModel : SetPubAppBase
    {
    }

    public class SetPubVDIAppProc : PubItemProc<SetPubVDIAppProcModel>
    {
        public SetPubVDIAppProc(Context context) : base(context, RASPubObjects.VDIApp)
        {
        }
    }

    public class RemovePubVDIAppProc : PubItemProc<PubItemRemoveProcModel>
    {
        public RemovePubVDIAppProc(Context context) : base(context, RASPubObjects.VDIApp)
        {
        }
    }

    #region Server attributes of RDS applications

    /// <summary>
    /// Runs a change of a published RDS application (the model).
    /// </summary>
    public class BaseSetPubItemProc : PubItemProc<SetPubItemFilter>
    {
        /// <summary>
        /// Any SetPubItemFilter model can run through this process, which is built for the RDSApp
        /// kind.
        /// </summary>
        public BaseSetPubItemProc(Context context) : base(context, RASPubObjects.RDSApp)
        {
        }
    }

    /// <summary>
    /// The attributes an RDS application has on one server.
    /// </summary>
    public class RemovePubRDSAppServerAttrProcModel : SetPubItemFilter
    {
        [Parameter(Mandatory = true)]
        [ValidateRange(1, uint.MaxValue)]
        public uint ServerId { get; set; }

        /// <summary>
        /// Returns the item's own ServerAttrs list, so adding to or removing from it changes the
        /// item directly; PubObj is cast to PubRDSApp on every access.
        /// </summary>
        protected List<PubAppAttr> Attrs { get { return ((PubRDSApp)PubObj).ServerAttrs; } }

        protected PubAppAttr Attr(bool mustExist)
        {
            // Takes the first entry for the server, so any later entry with the same ServerId is
            // not seen.
            PubAppAttr attr = Attrs.FirstOrDefault(a => a.ServerId == ServerId);
            // With mustExist, a missing entry is an ObjectNotFound error; without it, null is
            // returned for the caller to test.
            if (mustExist && attr == null)
                throw new RASException(PubObj.Name + " has no attributes for server " + ServerId, ErrorCategory.ObjectNotFound);
            return attr;
        }

        protected override void UpdatePubItemFilterEntries()
        {
            // Attr(true) throws before Remove when the entry is missing, so Remove never receives
            // null.
            Attrs.Remove(Attr(true));
        }
    }

    public class SetPubRDSAppServerAttrProcModel : RemovePubRDSAppServerAttrProcModel
    {
        [Parameter(Mandatory = false)]
        public string Target { get; set; }

        [Parameter(Mandatory = false)]
        public string StartIn { get; set; }

        [Parameter(Mandatory = false)]
        public string Parameters { get; set; }

        protected override void UpdatePubItemFilterEntries()
        {
            Change(Attr(true));
        }

        protected void Change(PubAppAttr attr)
        {
            // Only non-null values are written, so an omitted StartIn keeps its value while an
            // empty string clears it.
            if (Target != null) attr.Target = Target;
            if (StartIn != null) attr.StartIn = StartIn;
            if (Parameters != null) attr.Parameters = Parameters;
        }
    }

    public class AddPubRDSAppServerAttrProcModel : SetPubRDSAppServerAttrProcModel
    {
        protected override void UpdatePubItemFilterEntries()
        {
            // Adding is refused with InvalidOperation when the server already has an entry.
            if (Attr(false) != null)
                throw new RASException(PubObj.Name + " already has attributes for server " + ServerId, ErrorCategory.InvalidOperation);
            PubApp app = (PubApp)PubObj;
            // The new entry starts from the application's own Target, StartIn and Parameters, and
            // then Change applies what was given. With app Parameters "-x" and a given "-y", the
            // entry keeps the app's Target and StartIn and gets Parameters "-y".
            PubAppAttr attr = new PubAppAttr { ServerId = ServerId, Target = app.Target, StartIn = app.StartIn, Parameters = app.Parameters };
            Change(attr);
            Attrs.Add(attr);
        }
    }

    public class GetPubRDSAppServerAttrProcModel : PubItemProcModel
    {
        [Parameter(Mandatory = false)]
        [ValidateRange(1, uint.MaxValue)]
        public uint ServerId { get; set; }
    }

    public class GetPubRDSAppServerAttrProc : PubItemReadProc<GetPubRDSAppServerAttrProcModel>
    {
        public GetPubRDSAppServerAttrProc(Context context) : base(context)
        {
        }

        protected override object Select(GetPubRDSAppServerAttrProcModel model, PubItem item)
        {
            if (!(item is PubRDSApp app))
                throw new RASException(item.Name + " is not a published RDS application", ErrorCategory.InvalidArgument);
            // Entries with ServerId 0 are never returned; an unbound ServerId (0) returns all
            // other entries, otherwise only the matching server's.
            return app.ServerAttrs.Where(a => a.ServerId != 0 && (model.ServerId == 0 || a.ServerId == model.ServerId)).ToList();
        }
    }

    #endregion

    #region File extensions of applications

    /// <summary>
    /// A file extension of a published application: added, changed or removed as the process says.
    /// </summary>
    public class SetPubItemExtensionProcModel : SetPubItemFilter
    {
        [Parameter(Mandatory = true, Position = 1)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Extension { get; set; }

        [Parameter(Mandatory = false)]
        public string Parameters { get; set; }

        /// <summary>
        /// Set by PubAppFileExtProc.Run before the update: 'A' adds, 'R' removes, and any other
        /// value, including the default '\0', changes an existing extension's Parameters.
        /// </summary>
        internal char Change { get; set; }

        protected override void UpdatePubItemFilterEntries()
        {
            // Extensions exist only on PubApp items; any other item is rejected with
            // InvalidArgument.
            if (!(PubObj is PubApp app))
                throw new RASException(PubObj.Name + " is not a published application", ErrorCategory.InvalidArgument);
            // Matching ignores case, so ".TXT" finds an entry stored as ".txt".
            PubAppFileExt ext = app.FileExtensions.FirstOrDefault(e => string.Equals(e.Extension, Extension, StringComparison.OrdinalIgnoreCase));
            if (Change == 'A' && ext != null)
                throw new RASException(app.Name + " already opens " + Extension, ErrorCategory.InvalidOperation);
            if (Change != 'A' && ext == null)
                throw new RASException(app.Name + " does not open " + Extension, ErrorCategory.ObjectNotFound);
            // The new entry keeps the extension as typed; execution continues below, so a bound
            // Parameters is set on it straight away.
            if (Change == 'A')
                app.FileExtensions.Add(ext = new PubAppFileExt { Extension = Extension });
            // Removal ignores Parameters.
            if (Change == 'R')
                app.FileExtensions.Remove(ext);
            else if (Parameters != null)
                ext.Parameters = Parameters;
        }
    }

    public class SetPubAppFileExtProcModel : SetPubItemExtensionProcModel
    {
    }

    /// <summary>
    /// Built for RASPubObjects.Any, so extension processes accept any item kind; the model itself
    /// rejects items that are not PubApp.
    /// </summary>
    public abstract class PubAppFileExtProc<TModel> : PubItemProc<TModel> where TModel : SetPubItemExtensionProcModel
    {
        private readonly char m_Change;

        protected PubAppFileExtProc(Context context, char change) : base(context, RASPubObjects.Any)
        {
            m_Change = change;
        }

        protected override object Run(TModel model)
        {
            // The letter must be written before base.Run, because the model's
            // UpdatePubItemFilterEntries reads it during that call.
            model.Change = m_Change;
            return base.Run(model);
        }
    }

    /// <summary>
    /// Add and remove share SetPubItemExtensionProcModel and differ only by the letter passed here.
    /// </summary>
    public class AddPubAppFileExtProc : PubAppFileExtProc<SetPubItemExtensionProcModel>
    {
        public AddPubAppFileExtProc(Context context) : base(context, 'A')
        {
        }
    }

    public class SetPubAppFileExtProc : PubAppFileExtProc<SetPubAppFileExtProcModel>
    {
        public SetPubAppFileExtProc(Context context) : base(context, 'S')
        {
        }
    }

    public class RemovePubAppFileExtProc : PubAppFileExtProc<SetPubItemExtensionProcModel>
    {
        public RemovePubAppFileExtProc(Context context) : base(context, 'R')
        {
        }
    }

    public class GetPubAppFileExtProcModel : PubItemProcModel
    {
    }

    public class GetPubAppFileExtProc : PubItemReadProc<GetPubAppFileExtProcModel>
    {
        public GetPubAppFileExtProc(Context context) : base(context)
        {
        }

        protected override object Select(GetPubAppFileExtProcModel model, PubItem item)
        {
            // The extensions are returned without filtering or sorting.
            return App(item).FileExtensions;
        }
    }

    #endregion
}
