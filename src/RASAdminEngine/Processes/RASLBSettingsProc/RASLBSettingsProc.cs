/*
 * Get and set of load-balancing settings, exposed as processes. Each model is a subclass of the
 * matching LB command type. Each Run hands its model straight to Work and returns the result, so
 * the parameters and behaviour come from GetLBCommand and SetLBCommand.
 */
using PSAdmin.Commands;
using RASAdminEngine.Core;

namespace RASAdminEngine.Processes.RASLBSettingsProc
{
    public class GetRASLBSettingsProcModel : GetLBCommand
    {
    }

    public class GetRASLBSettingsProc : BaseProcess<GetRASLBSettingsProcModel>
    {
        public GetRASLBSettingsProc(Context context) : base(context)
        {
        }

        protected override object Run(GetRASLBSettingsProcModel model)
        {
            return Work(model);
        }
    }

    public class SetRASLBSettingsProcModel : SetLBCommand
    {
    }

    public class SetRASLBSettingsProc : BaseProcess<SetRASLBSettingsProcModel>
    {
        public SetRASLBSettingsProc(Context context) : base(context)
        {
        }

        protected override object Run(SetRASLBSettingsProcModel model)
        {
            return Work(model);
        }
    }
}
