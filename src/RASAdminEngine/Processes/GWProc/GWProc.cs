using PSAdmin.Commands;
using RASAdminEngine.Core;

namespace RASAdminEngine.Processes.GWProc
{
    public class GetGWProcModel : GetGatewayCommand
    {
    }

    public class GetGWProc : BaseProcess<GetGWProcModel>
    {
        public GetGWProc(Context context) : base(context)
        {
        }

        protected override object Run(GetGWProcModel model)
        {
            return Work(model);
        }
    }
}
