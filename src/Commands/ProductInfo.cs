using PSAdmin.Helpers;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.RASCmdsProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Marks the end of a sequence of Invoke-UpdateConfiguration changes and restarts the services.</para>
    /// </summary>
    [Cmdlet(VerbsLifecycle.Invoke, Constants.ApplyCommandName, HelpUri = Constants.ApplyHelpUri)]
    public class InvokeApplyCommand : RASCmdlet<InvokeApplyProcModel, InvokeApplyProc>
    {
        /// <summary>
        /// Nothing is written to the pipeline here. This is consistent with the class having no
        /// OutputType attribute.
        /// </summary>
        protected override void ReturnObj(object model)
        {
            return;
        }
    }

    /// <summary>
    /// <para type="synopsis">Gets RAS Version.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, Constants.RASVersionCommandName, HelpUri = Constants.RASVersionHelpUri)]
    [OutputType(typeof(string))]
    public class GetRASVersionCommand : RASCmdlet<GetRASVersionProc>
    {
        /// <summary>
        /// Unwraps the model so the cmdlet emits a plain string, as its OutputType declares,
        /// instead of the whole RASVersion object.
        /// </summary>
        protected override void ReturnObj(object model)
        {
            // A model of any other type throws InvalidCastException. A null model passes this cast
            // and fails when Version is read below.
            var version = (RASVersion)model;
            WriteObject(version.Version);
        }
    }

    /// <summary>
    /// <para type="synopsis">Sends a support request.</para>
    /// </summary>
    [Cmdlet(VerbsCommunications.Send, Constants.SendSupportRequestCommandNameString, HelpUri = Constants.SendSupportRequestHelpUri)]
    [OutputType(typeof(string))]
    public class SendSupportRequestCommand : RASCmdlet<SendSupportRequestProcModel, SendSupportRequestProc>
    {
    }
}
