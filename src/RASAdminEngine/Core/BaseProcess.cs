using System;
using System.Collections.Generic;
using System.Management.Automation;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Interface;

namespace RASAdminEngine.Core
{
    /// <summary>
    /// A process runs one job in a context; the calling cmdlet is its handler.
    /// </summary>
    public abstract class BaseProcess : IProcess
    {
        /// <summary>
        /// Created on the first Use and then shared by every helper of this process, so they all
        /// write into one Output list.
        /// </summary>
        private HelperCommandRuntime m_Runtime;

        protected Context Context { get; }
        public IProcessHandler Handler { get; internal set; }

        protected BaseProcess(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// Whether the process needs a session logged on.
        /// </summary>
        protected virtual bool RequiresSession
        {
            get { return true; }
        }

        public object BeginProcess(IInputModel model)
        {
            // Checked before Process runs, so no subclass runs without a session unless it
            // overrides RequiresSession to false.
            if (RequiresSession && !Context.Session.IsConnected())
            {
                throw new RASException("Session not connected", ErrorCategory.ConnectionError);
            }
            return Process(model);
        }

        protected abstract object Process(IInputModel model);

        /// <summary>
        /// Gives a cmdlet helper the calling cmdlet's runtime: its messages reach the user,
        /// its output is collected in Output and its terminating errors become RASExceptions.
        /// </summary>
        protected T Use<T>(T helper) where T : Cmdlet
        {
            // Handler as Cmdlet is null when the handler is not a cmdlet; the helper then drops
            // its messages and every confirmation answers true.
            helper.CommandRuntime = m_Runtime ?? (m_Runtime = new HelperCommandRuntime(Handler as Cmdlet));
            return helper;
        }

        protected List<object> Output
        {
            // Before any Use this returns a new empty list on each read, so anything added to it
            // is lost.
            get { return m_Runtime == null ? new List<object>() : m_Runtime.Output; }
        }

        /// <summary>
        /// Runs a cmdlet helper's logic and returns what it wrote: one object, or the list of them.
        /// </summary>
        protected object Work(PSAdmin.BaseCmdletHelper worker)
        {
            Use(worker);
            // Output is shared by the process's helpers, so it is cleared first; otherwise earlier
            // helpers' objects would be returned too.
            Output.Clear();
            worker.RunAsWorker();
            // With no output this returns the empty list, not null. The list returned is Output
            // itself, so a later Work clears it.
            return Output.Count == 1 ? Output[0] : Output;
        }
    }

    public abstract class BaseProcess<TModel> : BaseProcess where TModel : IInputModel
    {
        protected BaseProcess(Context context) : base(context)
        {
        }

        protected override object Process(IInputModel model)
        {
            // Throws InvalidCastException when the model is not a TModel.
            return Run((TModel)model);
        }

        protected abstract object Run(TModel model);
    }

    /// <summary>
    /// The base of the models that carry a cmdlet's parameters.
    /// </summary>
    public class BaseProcModel : IInputModel
    {
        private List<string> m_BoundParameters = new List<string>();
        private string m_ParameterSetName;

        public void SetParameterSetName(string parameterSetName)
        {
            m_ParameterSetName = parameterSetName;
        }

        public string GetParameterSetName()
        {
            return m_ParameterSetName;
        }

        public void SetBoundParameters(List<string> boundParameters)
        {
            m_BoundParameters = boundParameters;
        }

        public List<string> GetBoundParameters()
        {
            return m_BoundParameters;
        }
    }
}
