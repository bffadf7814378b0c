/*
 * Opens and closes the farm session. Opening connects through the native RemoteSettDll with the
 * user name, the password converted from its SecureString, and the server, which defaults to
 * localhost. A failed connect throws ConnectionError carrying the native error text. On success
 * the library is stored in RASSession.m_RemoteSettings and the Context is told it is logged on.
 * Closing disconnects, clears that shared field, marks the Context logged off, and publishes a
 * logged-off notice when an event bus is set.
 */
using System.Management.Automation;
using System.Security;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Events;
using RASAdminEngine.Core.Exceptions;

namespace RASAdminEngine.Processes.RASSessionProc
{
    public class NewRASSessionProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The administrator's user name.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = Constants.NewRASSessionByCredentialsSet)]
        [ValidateNotNullOrEmpty]
        public string Username { get; set; }

        /// <summary>
        /// <para type="description">The administrator's password.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 1, ParameterSetName = Constants.NewRASSessionByCredentialsSet)]
        public SecureString Password { get; set; }

        /// <summary>
        /// <para type="description">The farm server (a Publishing Agent) to connect to.</para>
        /// </summary>
        [Parameter(Position = 2, ParameterSetName = Constants.NewRASSessionByCredentialsSet)]
        [ValidateNotNullOrEmpty]
        public string Server { get; set; } = "localhost";
    }

    /// <summary>
    /// Logs on to the farm through the one connection.
    /// </summary>
    public class NewRASSessionProc : BaseProcess<NewRASSessionProcModel>
    {
        public NewRASSessionProc(Context context) : base(context)
        {
        }

        /// <summary>
        /// Overridden to false because this process is the one that creates the session.
        /// </summary>
        protected override bool RequiresSession
        {
            get { return false; }
        }

        protected override object Run(NewRASSessionProcModel model)
        {
            // Filled by Connect through ref with the failure text used in the exception.
            string error = "";
            if (!NativeMethods.RemoteSettDll.Connect(model.Username, RASSession.SecureStringToString(model.Password), model.Server, ref error))
            {
                throw new RASException(error, ErrorCategory.ConnectionError);
            }
            // The shared field is set only after a successful connect, so a failed logon leaves it
            // unchanged.
            RASSession.m_RemoteSettings = NativeMethods.RemoteSettDll;
            Context.LoggedOn(Handler);
            return null;
        }
    }

    /// <summary>
    /// Logs the session off and tells the subscribers.
    /// </summary>
    public class RemoveRASSessionProc : BaseProcess
    {
        public RemoveRASSessionProc(Context context) : base(context)
        {
        }

        /// <summary>
        /// Overrides Process directly and ignores the model; disconnecting needs no input.
        /// </summary>
        protected override object Process(Core.Interface.IInputModel model)
        {
            NativeMethods.RemoteSettDll.Disconnect();
            // Cleared after Disconnect, so code that reads RASSession.m_RemoteSettings afterwards
            // finds null.
            RASSession.m_RemoteSettings = null;
            Context.LoggedOff();
            // With no event bus set, the notice is skipped rather than failing.
            Context.EventBus?.Publish(new SessionLoggedOffNotif("RAS session logged off"));
            return null;
        }
    }
}
