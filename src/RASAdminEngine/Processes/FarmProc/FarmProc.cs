using System.Management.Automation;
using System.Security;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;

namespace RASAdminEngine.Processes.FarmProc
{
    /// <summary>
    /// The server of a farm, with the account to act on it as (parameter set "Server") or none (set "NoCreds").
    /// </summary>
    public class RASFarmProcModel : BaseProcModel
    {
        /// <summary>
        /// Server is in both sets at position 0; Username and Password belong only to "Server", so
        /// they are null with NoCreds.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Server")]
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "NoCreds")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Server { get; set; }

        [Parameter(Mandatory = true, Position = 1, ParameterSetName = "Server")]
        [ValidateNotNullOrEmpty]
        public string Username { get; set; }

        [Parameter(Mandatory = true, Position = 2, ParameterSetName = "Server")]
        public SecureString Password { get; set; }

        /// <summary>
        /// <para type="description">Acts on the server with no account given (parameter set "NoCreds").</para>
        /// </summary>
        [Parameter(Mandatory = false, ParameterSetName = "NoCreds")]
        public SwitchParameter NoCreds { get; set; }

        /// <summary>
        /// create true creates the farm and false removes it; both processes share this body.
        /// </summary>
        internal object Run(bool create)
        {
            string error = "";
            // A missing password (NoCreds) becomes "", and so does a missing username below, so
            // RASFarm always gets non-null strings.
            string password = Password == null ? "" : RASSession.SecureStringToString(Password);
            // Failure comes back as false with the reason in error, e.g. "Failed to remove farm -
            // " followed by that reason.
            if (!RASSession.m_RemoteSettings.RASFarm(Server, Username ?? "", password, create, ref error))
            {
                throw new RASException("Failed to " + (create ? "create" : "remove") + " farm - " + error, ErrorCategory.InvalidResult);
            }
            // Success writes nothing.
            return null;
        }
    }

    /// <summary>
    /// Empty subclasses give each process its own model type for the cast in
    /// BaseProcess&lt;TModel&gt;.
    /// </summary>
    public class NewRASFarmProcModel : RASFarmProcModel
    {
    }

    /// <summary>
    /// Creates a farm on a server.
    /// </summary>
    public class NewRASFarmProc : BaseProcess<NewRASFarmProcModel>
    {
        public NewRASFarmProc(Context context) : base(context)
        {
        }

        protected override object Run(NewRASFarmProcModel model)
        {
            return model.Run(true);
        }
    }

    public class RemoveRASFarmProcModel : RASFarmProcModel
    {
    }

    /// <summary>
    /// Removes the farm of a server.
    /// </summary>
    public class RemoveRASFarmProc : BaseProcess<RemoveRASFarmProcModel>
    {
        public RemoveRASFarmProc(Context context) : base(context)
        {
        }

        protected override object Run(RemoveRASFarmProcModel model)
        {
            return model.Run(false);
        }
    }
}
