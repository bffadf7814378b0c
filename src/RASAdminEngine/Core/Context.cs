/*
 * Tracks authenticated engine contexts and runs processes on them. A Context starts in state None
 * with no token; LoggedOn moves it to Authentication, gives it a fresh GUID token, registers it in
 * ContextManager's shared dictionary and then calls the handler's callback, and LoggedOff undoes
 * these steps. ContextManager.Context looks a token up under a lock and returns a new,
 * unregistered Context when the token is null or unknown. Execute builds a process from its type,
 * passing the context to its constructor, and starts it with the model.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core.Enums;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Interface;

namespace RASAdminEngine.Core.Enums
{
    public enum ContextState
    {
        None,
        Authentication,
    }
}

namespace RASAdminEngine.Core
{
    public enum LogonType
    {
        SecurePassword,
    }

    /// <summary>
    /// The contexts of the sessions logged on, by their authentication token.
    /// </summary>
    public static class ContextManager
    {
        /// <summary>
        /// Shared by all threads; every read and write takes a lock on this dictionary, and its
        /// keys are the GUID strings set in LoggedOn.
        /// </summary>
        private static readonly Dictionary<string, Context> m_Contexts = new Dictionary<string, Context>();

        public static Context Context(string authToken)
        {
            lock (m_Contexts)
            {
                Context context;
                if (authToken != null && m_Contexts.TryGetValue(authToken, out context))
                {
                    return context;
                }
            }
            // The fresh context is not registered, so looking up an unknown token never adds an
            // entry.
            return new Context();
        }

        internal static void Register(Context context)
        {
            lock (m_Contexts) m_Contexts[context.GetAuthToken()] = context;
        }

        internal static void Unregister(Context context)
        {
            lock (m_Contexts) m_Contexts.Remove(context.GetAuthToken());
        }
    }

    public class Session
    {
        private readonly Context m_Context;

        internal Session(Context context)
        {
            m_Context = context;
        }

        public bool IsConnected()
        {
            // Both conditions are needed: this context's own state and the static remote settings
            // object on RASSession.
            return m_Context.State == ContextState.Authentication && RASSession.m_RemoteSettings != null;
        }
    }

    public class Context : IContext
    {
        private string m_AuthToken;

        public LogonType LogonType { get; set; }
        public EventBus EventBus { get; set; }
        public ContextState State { get; private set; }
        public Session Session { get; }

        public Context()
        {
            Session = new Session(this);
        }

        public string GetAuthToken()
        {
            return m_AuthToken;
        }

        public void ClearLogger()
        {
            NativeMethods.RemoteSettDll.Logger = null;
        }

        public object ExecuteProcess<TProcess>(IProcessHandler handler, IInputModel model, List<string> boundParameters) where TProcess : IProcess
        {
            return Execute(typeof(TProcess), handler, model, boundParameters);
        }

        public object ExecuteProcess(IProcessInfo processInfo, IProcessHandler handler, IInputModel model, List<string> boundParameters)
        {
            return Execute(processInfo.GetProcessType(), handler, model, boundParameters);
        }

        private object Execute(Type processType, IProcessHandler handler, IInputModel model, List<string> boundParameters)
        {
            // The type must derive from BaseProcess and have a constructor that accepts this
            // Context; otherwise the creation or the cast throws.
            var process = (BaseProcess)Activator.CreateInstance(processType, this);
            process.Handler = handler;
            // A null model skips this step, and a null list is replaced by an empty one.
            model?.SetBoundParameters(boundParameters ?? new List<string>());
            return process.BeginProcess(model);
        }

        internal void LoggedOn(IProcessHandler handler)
        {
            State = ContextState.Authentication;
            m_AuthToken = Guid.NewGuid().ToString();
            ContextManager.Register(this);
            handler?.OnAuthenticatedCallback(this);
        }

        internal void LoggedOff()
        {
            // This must come before the token is cleared, because Unregister finds the entry
            // through GetAuthToken.
            ContextManager.Unregister(this);
            State = ContextState.None;
            m_AuthToken = null;
        }
    }
}
