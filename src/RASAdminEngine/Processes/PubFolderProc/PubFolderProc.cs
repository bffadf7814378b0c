/*
 * Ties the folder kind of published item to the shared publishing processes. Each process passes
 * RASPubObjects.Folder to its generic base, which does the work. The model classes add no members
 * to the cmdlet types they inherit.
 */
using PSAdmin;
using PSAdmin.Commands;
using RASAdminEngine.Core;
using RASAdminEngine.Processes.PublishingProc;

namespace RASAdminEngine.Processes.PubFolderProc
{
    /// <summary>
    /// This is an empty subclass, so creating a folder takes exactly the parameters of
    /// PubItemNewCmdlet.
    /// </summary>
    public class NewPubFolderProcModel : PubItemNewCmdlet
    {
    }

    public class NewPubFolderProc : NewPubItemProc<NewPubFolderProcModel>
    {
        public NewPubFolderProc(Context context) : base(context, RASPubObjects.Folder)
        {
        }
    }

    public class GetPubFolderProc : PubItemProc<PubItemGetProcModel>
    {
        public GetPubFolderProc(Context context) : base(context, RASPubObjects.Folder)
        {
        }
    }

    /// <summary>
    /// This is an empty subclass, so setting a folder takes exactly the parameters of
    /// PubItemSetCmdlet.
    /// </summary>
    public class SetPubFolderProcModel : PubItemSetCmdlet
    {
    }

    public class SetPubFolderProc : PubItemProc<SetPubFolderProcModel>
    {
        public SetPubFolderProc(Context context) : base(context, RASPubObjects.Folder)
        {
        }
    }

    public class RemovePubFolderProc : PubItemProc<PubItemRemoveProcModel>
    {
        public RemovePubFolderProc(Context context) : base(context, RASPubObjects.Folder)
        {
        }
    }
}
