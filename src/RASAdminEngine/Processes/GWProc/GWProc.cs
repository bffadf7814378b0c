/*
 * Runs the gateway cmdlets as processes. The Get, New, Set and Remove processes each take a model
 * derived from the matching PSAdmin gateway command and pass it to Work as it is. The
 * default-settings pair works on a site's GWDefaultSiteSettings through a BaseCmdletHelper. Get
 * reads the settings without locking. Set reads them locked, copies on only the parameters the
 * caller bound, saves them, and unlocks the table if any step throws. The status process finds the
 * gateway by server name within a site and wraps its loaded system information in a GWSysInfo.
 */
using System;
using System.Management.Automation;
using PSAdmin;
using PSAdmin.Commands;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.GWProc
{
    /// <summary>
    /// The four gateway models add nothing to their PSAdmin commands; each process below hands its
    /// model unchanged to Work.
    /// </summary>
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

    public class NewGWProcModel : NewGatewayCommand
    {
    }

    public class NewGWProc : BaseProcess<NewGWProcModel>
    {
        public NewGWProc(Context context) : base(context)
        {
        }

        protected override object Run(NewGWProcModel model)
        {
            return Work(model);
        }
    }

    public class SetGWProcModel : SetGatewayCommand
    {
    }

    public class SetGWProc : BaseProcess<SetGWProcModel>
    {
        public SetGWProc(Context context) : base(context)
        {
        }

        protected override object Run(SetGWProcModel model)
        {
            return Work(model);
        }
    }

    public class RemoveGWProcModel : RemoveGatewayCommand
    {
    }

    public class RemoveGWProc : BaseProcess<RemoveGWProcModel>
    {
        public RemoveGWProc(Context context) : base(context)
        {
        }

        protected override object Run(RemoveGWProcModel model)
        {
            return Work(model);
        }
    }

    /// <summary>
    /// SiteId has no range check here, so an omitted value reaches the helper as 0.
    /// </summary>
    public class GetGWDefaultsProcModel : BaseProcModel
    {
        [Parameter(Mandatory = false)]
        public uint SiteId { get; set; }
    }

    /// <summary>
    /// The gateway default settings of a site.
    /// </summary>
    public class GetGWDefaultsProc : BaseProcess<GetGWDefaultsProcModel>
    {
        public GetGWDefaultsProc(Context context) : base(context)
        {
        }

        protected override object Run(GetGWDefaultsProcModel model)
        {
            // The false flag reads the settings without taking the lock; SetGWDefaultsProc passes
            // true for the same call.
            return Use(new BaseCmdletHelper()).GetDefaultListObject(model.SiteId, false, new GWDefaultSiteSettings());
        }
    }

    public class SetGWDefaultsProcModel : GetGWDefaultsProcModel
    {
        /// <summary>
        /// Every setting is optional and only bound ones are copied, so an unbound EnableGWPort
        /// keeps its stored value rather than becoming false.
        /// </summary>
        [Parameter(Mandatory = false)]
        public bool EnableGWPort { get; set; }

        /// <summary>
        /// Ports are declared uint but ValidateRange limits them to 1 through 65535
        /// (UInt16.MaxValue), so a value such as 70000 is rejected when parameters are bound.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt16.MaxValue)]
        public uint GWPort { get; set; }

        [Parameter(Mandatory = false)]
        public bool EnableRDP { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt16.MaxValue)]
        public uint RDPPort { get; set; }

        [Parameter(Mandatory = false)]
        public bool EnableSSL { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt16.MaxValue)]
        public uint SSLPort { get; set; }

        [Parameter(Mandatory = false)]
        public bool EnableHTML5 { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateRange(1, UInt16.MaxValue)]
        public uint HTML5Port { get; set; }
    }

    /// <summary>
    /// Changes the passed gateway default settings of a site.
    /// </summary>
    public class SetGWDefaultsProc : BaseProcess<SetGWDefaultsProcModel>
    {
        public SetGWDefaultsProc(Context context) : base(context)
        {
        }

        protected override object Run(SetGWDefaultsProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // Reading with true pairs with the UnlockTable in the catch: the table is released on
            // failure, while no unlock is made here when the save succeeds.
            GWDefaultSiteSettings settings = (GWDefaultSiteSettings)helper.GetDefaultListObject(model.SiteId, true, new GWDefaultSiteSettings());
            try
            {
                // Copies each bound parameter whose name is also a property of the settings;
                // SiteId is excluded because it selects the site rather than being a setting.
                ListObjects.SetPassed(model, model.GetBoundParameters(), settings, "SiteId");
                helper.SetDefaultListObject(settings, model.SiteId);
            }
            catch
            {
                helper.UnlockTable(settings);
                // Rethrows the original exception after unlocking so the caller still sees why the
                // change failed.
                throw;
            }
            return null;
        }
    }

    public class GetGWStatusProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Server")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Server { get; set; }

        [Parameter(Mandatory = false, Position = 1, ParameterSetName = "Server")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }
    }

    /// <summary>
    /// The status of a gateway, as the farm reports it.
    /// </summary>
    public class GetGWStatusProc : BaseProcess<GetGWStatusProcModel>
    {
        public GetGWStatusProc(Context context) : base(context)
        {
        }

        protected override object Run(GetGWStatusProcModel model)
        {
            // Looks the gateway up by server name without locking, then loads its status by the Id
            // it found.
            RASBaseObj gw = Use(new BaseCmdletHelper()).GetListObjByName(RASObjects.GW, model.SiteId, model.Server, false);
            return new GWSysInfo(ServerSysInfo.Load(RASObjects.GW, gw.Id));
        }
    }
}
