/*
 * Runs publishing cmdlets as engine processes. Each process class pairs with a model class derived
 * from a publishing cmdlet, and its Run sets the cmdlet's PubType before handing the model to Work
 * from BaseProcess. PubItemProc and NewPubItemProc fix the item type when constructed.
 * PubItemReadProc instead uses Any and passes the item Work yields to a Select override that picks
 * one part of it. Copy, move and reorder live in the model overrides (ProcessPubRecord,
 * UpdatePubItemFilterEntries), which either call CreatePubObj on RASSession.m_RemoteSettings or
 * adjust the item's ParentId and PreviousId.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Xml;
using PSAdmin;
using PSAdmin.Commands;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;

namespace RASAdminEngine.Processes.PublishingProc
{
    /// <summary>
    /// Runs a publishing cmdlet (the model) on the published items of one type.
    /// </summary>
    public abstract class PubItemProc<TModel> : BaseProcess<TModel> where TModel : PubItemGetUpdateBaseCmdlet
    {
        /// <summary>
        /// The item type is fixed per process at construction and written to the model on every
        /// Run, overwriting any PubType the caller set.
        /// </summary>
        private readonly RASPubObjects m_Type;

        protected PubItemProc(Context context, RASPubObjects type) : base(context)
        {
            m_Type = type;
        }

        protected override object Run(TModel model)
        {
            // Set before Work, so the cmdlet sees this process's type rather than whatever the
            // caller bound.
            model.PubType = m_Type;
            return Work(model);
        }
    }

    /// <summary>
    /// Creates a published item of one type with a publishing cmdlet (the model).
    /// </summary>
    public abstract class NewPubItemProc<TModel> : BaseProcess<TModel> where TModel : PubItemNewCmdlet
    {
        private readonly RASPubObjects m_Type;

        protected NewPubItemProc(Context context, RASPubObjects type) : base(context)
        {
            m_Type = type;
        }

        protected override object Run(TModel model)
        {
            model.PubType = m_Type;
            return Work(model);
        }
    }

    /// <summary>
    /// A published item chosen by ID or given, written as it is.
    /// </summary>
    public class PubItemProcModel : PubItemUpdateCmdlet
    {
        /// <summary>
        /// The piped item is stored in the inherited m_InputObject field rather than in a field of
        /// its own.
        /// </summary>
        [Parameter(ParameterSetName = "InputObject", Mandatory = true, ValueFromPipeline = true, Position = 0)]
        public PubItem InputObject
        {
            get { return m_InputObject; }
            set { m_InputObject = value; }
        }

        /// <summary>
        /// Writes the record unchanged; PubItemReadProc.Run casts Work's result to PubItem, so
        /// models used there rely on the item itself being written.
        /// </summary>
        protected override void ProcessPubRecord(PubItem pubObj)
        {
            WriteObject(pubObj);
        }
    }

    /// <summary>
    /// Reads a part of a published item of any type.
    /// </summary>
    public abstract class PubItemReadProc<TModel> : BaseProcess<TModel> where TModel : PubItemProcModel
    {
        protected PubItemReadProc(Context context) : base(context)
        {
        }

        protected override object Run(TModel model)
        {
            // Any is forced here, so any check on the item's type falls to Select, for example
            // through App.
            model.PubType = RASPubObjects.Any;
            // Select also gets the model, so overrides can read extra parameters; the cast throws
            // InvalidCastException if Work yields a non-null value that is not a PubItem.
            return Select(model, (PubItem)Work(model));
        }

        protected abstract object Select(TModel model, PubItem item);

        /// <summary>
        /// Returns the item as PubApp, or throws RASException with InvalidArgument naming it, e.g.
        /// "Docs is not a published application" for a folder named Docs.
        /// </summary>
        protected static PubApp App(PubItem item)
        {
            if (item is PubApp app)
            {
                return app;
            }
            throw new RASException(item.Name + " is not a published application", ErrorCategory.InvalidArgument);
        }
    }

    public class PubItemGetProcModel : PubItemGetCmdlet
    {
    }

    public class GetPubItemProcModel : PubItemGetCmdlet
    {
    }

    public class GetPubItemProc : PubItemProc<GetPubItemProcModel>
    {
        public GetPubItemProc(Context context) : base(context, RASPubObjects.Any)
        {
        }
    }

    public class SetPubItemProcModel : PubItemSetCmdlet
    {
    }

    public class SetPubItemProc : PubItemProc<SetPubItemProcModel>
    {
        public SetPubItemProc(Context context) : base(context, RASPubObjects.Any)
        {
        }
    }

    public class PubItemRemoveProcModel : PubItemRemoveCmdlet
    {
    }

    public class RemovePubItemProc : PubItemProc<PubItemRemoveProcModel>
    {
        public RemovePubItemProc(Context context) : base(context, RASPubObjects.Any)
        {
        }
    }

    /// <summary>
    /// Copies a published item, with all its settings, into its folder or the folder given.
    /// </summary>
    public class CopyPubItemProcModel : PubItemProcModel
    {
        [Parameter(Mandatory = false)]
        public PubFolder ParentFolder { get; set; }

        protected override void ProcessPubRecord(PubItem pubObj)
        {
            // The target folder is the ParentFolder parameter's Id when given, otherwise the
            // source item's own folder, so the copy lands beside the original.
            uint parentId = ParentFolder != null ? ParentFolder.Id : pubObj.ParentId;
            uint previous = 0, id = 0;
            string error = "";
            XmlDocument copy = new XmlDocument();
            // Sends the source's type, name, icon IDs and GetXML settings with the chosen folder
            // and SiteId. On success id holds the new item's ID; on failure error holds the
            // service's text, which is placed after the type description and name in the
            // terminating error.
            if (!RASSession.m_RemoteSettings.CreatePubObj((uint)pubObj.Type, pubObj.Name, parentId, pubObj.IconId, pubObj.HDIconId, SiteId, pubObj.GetXML(), ref previous, ref id, ref copy, ref error))
                ThrowTerminatingError(new ErrorRecord(new Exception("Failed to copy " + pubObj.GetObjectTableDesc() + " : " + pubObj.Name + " - " + error), "", ErrorCategory.InvalidResult, null));
            // Reads the new item back by that ID in the same site and writes it, so the caller
            // gets the stored copy, not the source.
            WriteObject(GetPubObjByID(id, pubObj.Type, SiteId));
        }
    }

    public class CopyPubItemProc : PubItemProc<CopyPubItemProcModel>
    {
        public CopyPubItemProc(Context context) : base(context, RASPubObjects.Any)
        {
        }
    }

    /// <summary>
    /// Moves a published item into the folder given, or to the top of the tree.
    /// </summary>
    public class MovePubItemProcModel : SetPubItemFilter
    {
        [Parameter(Mandatory = false)]
        public PubFolder ParentFolder { get; set; }

        protected override void UpdatePubItemFilterEntries()
        {
            PubObj.ParentId = ParentFolder != null ? ParentFolder.Id : 0;
        }
    }

    public class MovePubItemProc : PubItemProc<MovePubItemProcModel>
    {
        public MovePubItemProc(Context context) : base(context, RASPubObjects.Any)
        {
        }
    }

    /// <summary>
    /// Commands on a published item: its place among the items of its folder.
    /// </summary>
    public enum PubItemCmd : uint
    {
        MoveUp = 0,
        MoveDown = 1,
    }

    public class InvokePubItemProcModel : SetPubItemFilter
    {
        [Parameter(Mandatory = true, Position = 1)]
        public PubItemCmd Command { get; set; }

        protected override void UpdatePubItemFilterEntries()
        {
            // The siblings are the items of any type in PubObj's folder and site, in the order the
            // service returns them; PreviousId positions the item against that order.
            List<PubItem> siblings = GetListOfPubObj(PubObj.ParentId, "", RASPubObjects.Any, SiteId, false);
            // i is PubObj's position among the siblings, or -1 if it is absent.
            int i = siblings.FindIndex(p => p.Id == PubObj.Id);
            // MoveUp points PreviousId two places back, so the item follows the sibling before its
            // predecessor. With siblings A,B,C,D and C at i=2, PreviousId becomes A's Id, giving
            // A,C,B,D. With B at i=1 it becomes 0, placing B first. At i=0 nothing changes.
            if (Command == PubItemCmd.MoveUp && i > 0)
                PubObj.PreviousId = i > 1 ? siblings[i - 2].Id : 0;
            // MoveDown points PreviousId at the next sibling, so the item follows it: C at i=2
            // gets D's Id, giving A,B,D,C. The last item is left as it is.
            if (Command == PubItemCmd.MoveDown && i < siblings.Count - 1)
                PubObj.PreviousId = siblings[i + 1].Id;
        }
    }

    public class InvokePubItemProc : PubItemProc<InvokePubItemProcModel>
    {
        public InvokePubItemProc(Context context) : base(context, RASPubObjects.Any)
        {
        }
    }

    public class GetPubItemIconProcModel : PubItemProcModel
    {
    }

    /// <summary>
    /// The icon of a published item, base64-encoded.
    /// </summary>
    public class GetPubItemIconProc : PubItemReadProc<GetPubItemIconProcModel>
    {
        public GetPubItemIconProc(Context context) : base(context)
        {
        }

        protected override object Select(GetPubItemIconProcModel model, PubItem item)
        {
            string data = "", error = "";
            // Looks the icon up by IconId, and data receives it as a string. A false return
            // becomes a RASException with ObjectNotFound that carries the service's error text.
            if (!RASSession.m_RemoteSettings.GetIcon(item.IconId, ref data, ref error))
                throw new RASException("Failed to retrieve the icon of " + item.Name + " - " + error, ErrorCategory.ObjectNotFound);
            return data;
        }
    }

    public class GetPubDefaultSettingsProcModel : GetPubDefaultsCommand
    {
    }

    public class GetPubDefaultSettingsProc : BaseProcess<GetPubDefaultSettingsProcModel>
    {
        public GetPubDefaultSettingsProc(Context context) : base(context)
        {
        }

        protected override object Run(GetPubDefaultSettingsProcModel model)
        {
            // Unlike the item processes, no PubType is set here; the model goes straight to Work.
            return Work(model);
        }
    }

    public class SetPubDefaultSettingsProcModel : SetPubDefaultsCommand
    {
    }

    public class SetPubDefaultSettingsProc : BaseProcess<SetPubDefaultSettingsProcModel>
    {
        public SetPubDefaultSettingsProc(Context context) : base(context)
        {
        }

        protected override object Run(SetPubDefaultSettingsProcModel model)
        {
            return Work(model);
        }
    }
}
