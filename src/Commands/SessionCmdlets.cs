/*
 * Defines the cmdlet that opens a RAS session: before the base cmdlet runs the new-session
 * process, any context still in the authentication state has a remove-session process run on it.
 */
using PSAdmin.Helpers;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Enums;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASSessionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Create a new RASSession.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.New, Constants.RASSessionCommandNameString, HelpUri = Constants.NewRASSessionHelpUri, DefaultParameterSetName = Constants.NewRASSessionByCredentialsSet)]
    [OutputType(typeof(RASSession))]
    public class NewRASSessionCommand : RASCmdlet<NewRASSessionProcModel, NewRASSessionProc>
    {
        protected override void ProcessRecord()
        {
            var context = ContextManager.Context(CurrentPSSession.AuthToken);
            // The context is looked up by the current auth token; only the Authentication state
            // triggers the removal, which runs before base processing starts the new session.
            if (context.State == ContextState.Authentication) new RemoveRASSessionProc(context).BeginProcess(null);
            base.ProcessRecord();
        }

        protected override void ReturnObj(object model)
        {
            // Returning here means the cmdlet itself writes no object to the pipeline.
            return;
        }
    }
}
