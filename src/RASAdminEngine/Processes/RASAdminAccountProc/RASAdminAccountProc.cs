/*
 * Wraps the get, new, set and remove administrator-account commands in processes. Each process's
 * Run hands its model straight to the inherited Work method and returns whatever Work gives back.
 * The empty model classes only derive from the PSAdmin.Commands command types, so each process
 * still has a model type of its own.
 */
using PSAdmin.Commands;
using RASAdminEngine.Core;

namespace RASAdminEngine.Processes.RASAdminAccountProc
{
    public class GetRASAdminAccountProcModel : GetRASAdminCommand
    {
    }

    public class GetRASAdminAccountProc : BaseProcess<GetRASAdminAccountProcModel>
    {
        public GetRASAdminAccountProc(Context context) : base(context)
        {
        }

        /// <summary>
        /// Adds no checks or changes of its own: the model reaches Work as bound, and Work's result
        /// becomes the output.
        /// </summary>
        protected override object Run(GetRASAdminAccountProcModel model)
        {
            return Work(model);
        }
    }

    public class NewRASAdminAccountProcModel : NewRASAdminCommand
    {
    }

    public class NewRASAdminAccountProc : BaseProcess<NewRASAdminAccountProcModel>
    {
        public NewRASAdminAccountProc(Context context) : base(context)
        {
        }

        /// <summary>
        /// Has the same shape as the get process, but the model is a NewRASAdminCommand.
        /// </summary>
        protected override object Run(NewRASAdminAccountProcModel model)
        {
            return Work(model);
        }
    }

    public class SetRASAdminAccountProcModel : SetRASAdminCommand
    {
    }

    public class SetRASAdminAccountProc : BaseProcess<SetRASAdminAccountProcModel>
    {
        public SetRASAdminAccountProc(Context context) : base(context)
        {
        }

        protected override object Run(SetRASAdminAccountProcModel model)
        {
            return Work(model);
        }
    }

    public class RemoveRASAdminAccountProcModel : RemoveRASAdminCommand
    {
    }

    /// <summary>
    /// Removal follows the same pass-through pattern, so any failure comes from Work itself.
    /// </summary>
    public class RemoveRASAdminAccountProc : BaseProcess<RemoveRASAdminAccountProcModel>
    {
        public RemoveRASAdminAccountProc(Context context) : base(context)
        {
        }

        protected override object Run(RemoveRASAdminAccountProcModel model)
        {
            return Work(model);
        }
    }
}
