/*
 * Stands in for a cmdlet's command runtime when a helper cmdlet runs inside a process. Objects it
 * writes go into the Output list, not the pipeline. Messages, progress and prompts pass to the
 * caller's runtime, and a terminating error is thrown as a RASException. With no caller, messages
 * are dropped and prompts answer true.
 */
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Host;
using RASAdminEngine.Core.Exceptions;

namespace RASAdminEngine.Core
{
    /// <summary>
    /// The runtime a cmdlet helper runs with inside a process: messages go to the calling cmdlet (if any),
    /// output is collected, and a terminating error is thrown as a RASException.
    /// </summary>
    internal class HelperCommandRuntime : ICommandRuntime2
    {
        /// <summary>
        /// Null when no calling cmdlet was given, or it had no runtime; every forwarding member
        /// checks it.
        /// </summary>
        private readonly ICommandRuntime m_Caller;

        /// <summary>
        /// Nothing here clears this list; BaseProcess.Work clears it before each helper run.
        /// </summary>
        public List<object> Output { get; } = new List<object>();

        public HelperCommandRuntime(Cmdlet caller)
        {
            m_Caller = caller?.CommandRuntime;
        }

        public PSHost Host { get { return m_Caller?.Host; } }
        public PSTransactionContext CurrentPSTransaction { get { return null; } }

        public void ThrowTerminatingError(ErrorRecord errorRecord)
        {
            // Uses the inner exception's message when there is one, otherwise the record's text,
            // and keeps the category and the exception as the inner one.
            throw new RASException(errorRecord.Exception?.Message ?? errorRecord.ToString(), errorRecord.CategoryInfo.Category, errorRecord.Exception);
        }

        public void WriteObject(object sendToPipeline) { Output.Add(sendToPipeline); }
        public void WriteObject(object sendToPipeline, bool enumerateCollection)
        {
            // A string is excluded because it is an IEnumerable of chars: a list of three items
            // adds three entries, and a string adds one.
            if (enumerateCollection && sendToPipeline is System.Collections.IEnumerable items && !(sendToPipeline is string))
            {
                foreach (var item in items) Output.Add(item);
            }
            else
            {
                Output.Add(sendToPipeline);
            }
        }

        public void WriteDebug(string text) { m_Caller?.WriteDebug(text); }
        public void WriteError(ErrorRecord errorRecord) { m_Caller?.WriteError(errorRecord); }
        public void WriteVerbose(string text) { m_Caller?.WriteVerbose(text); }
        public void WriteWarning(string text) { m_Caller?.WriteWarning(text); }
        public void WriteCommandDetail(string text) { m_Caller?.WriteCommandDetail(text); }
        public void WriteProgress(ProgressRecord progressRecord) { m_Caller?.WriteProgress(progressRecord); }
        public void WriteProgress(long sourceId, ProgressRecord progressRecord) { m_Caller?.WriteProgress(sourceId, progressRecord); }
        public void WriteInformation(InformationRecord informationRecord) { (m_Caller as ICommandRuntime2)?.WriteInformation(informationRecord); }

        public bool ShouldProcess(string target) { return m_Caller?.ShouldProcess(target) ?? true; }
        public bool ShouldProcess(string target, string action) { return m_Caller?.ShouldProcess(target, action) ?? true; }
        public bool ShouldProcess(string verboseDescription, string verboseWarning, string caption) { return m_Caller?.ShouldProcess(verboseDescription, verboseWarning, caption) ?? true; }
        public bool ShouldProcess(string verboseDescription, string verboseWarning, string caption, out ShouldProcessReason shouldProcessReason)
        {
            // The out parameter must be assigned here, because with no caller the null-conditional
            // call never assigns it.
            shouldProcessReason = ShouldProcessReason.None;
            return m_Caller?.ShouldProcess(verboseDescription, verboseWarning, caption, out shouldProcessReason) ?? true;
        }
        public bool ShouldContinue(string query, string caption) { return m_Caller?.ShouldContinue(query, caption) ?? true; }
        public bool ShouldContinue(string query, string caption, ref bool yesToAll, ref bool noToAll) { return m_Caller?.ShouldContinue(query, caption, ref yesToAll, ref noToAll) ?? true; }
        /// <summary>
        /// Uses the overload with the security flag when the caller's runtime is ICommandRuntime2,
        /// falls back to the one without it, and answers true with no caller.
        /// </summary>
        public bool ShouldContinue(string query, string caption, bool hasSecurityImpact, ref bool yesToAll, ref bool noToAll) { return (m_Caller as ICommandRuntime2)?.ShouldContinue(query, caption, hasSecurityImpact, ref yesToAll, ref noToAll) ?? m_Caller?.ShouldContinue(query, caption, ref yesToAll, ref noToAll) ?? true; }
        /// <summary>
        /// No transaction is ever offered, matching the null CurrentPSTransaction.
        /// </summary>
        public bool TransactionAvailable() { return false; }
    }
}
