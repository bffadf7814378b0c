/*
 * Runs RAS admin engine processes as PowerShell cmdlets. The static constructor runs once: it
 * subscribes a console notice to session logoff, registers engine services and creates global
 * aliases. ProcessRecord passes a query model to ProcessCmdletRecord. The model is either null or
 * the one built by GetDynamicParameters and filled by PowerShell. ProcessCmdletRecord builds a
 * context from the session auth token, routes native logging back through Log, runs the process
 * and hands the result to ReturnObj. OnAuthenticatedCallback is part of the handler passed to the
 * process, and it stores the token that later cmdlets reuse.
 */
using System;
using System.Reflection;
using System.Management.Automation;
using PSAdmin.Attributes;
using RASAdminEngine.Core;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using RASAdminEngine.Core.Interface;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Events;

namespace PSAdmin.Helpers
{
    /// <summary>
    /// Each cmdlet instance is passed to the engine as the process handler and set as the native
    /// logger.
    /// </summary>
    public class RASCmdlet : PSCmdlet, IProcessHandler, ILoggingHandler
    {
        public const string ID_SET = "Id";
        public const string NAME_SET = "Name";

        /// <summary>
        /// Runs once per AppDomain, before the first RASCmdlet or derived cmdlet is used, so the
        /// subscription and aliases are set up a single time.
        /// </summary>
        static RASCmdlet()
        {
            CurrentPSSession.EventBus.Subscribe<SessionLoggedOffNotif>(OnSessionLogoff);
            Initialize();
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void Initialize()
        {
            ProcessEngine.AddSingleton<IAccountManagement, AccountManagement>();
            ProcessEngine.AddSingleton<INativeModule, NativeModule>();

            // Every type in this assembly assignable to RASCmdlet; only those carrying both
            // attributes checked below get an alias.
            var cmdLets = from t in Assembly.GetExecutingAssembly().GetTypes()
                             where typeof(RASCmdlet).IsAssignableFrom(t) && t != typeof(RASCmdlet) select t;

            foreach (var c in cmdLets)
            {
                CmdletAliasAttribute alias = c.GetCustomAttributes<CmdletAliasAttribute>().FirstOrDefault();
                System.Management.Automation.CmdletAttribute cattr = c.GetCustomAttributes<CmdletAttribute>().FirstOrDefault();
                if (alias != null && cattr != null)
                {
                    // For an alias FullName X on New-RASFarm this builds "New-Alias -Name X -Value
                    // New-RASFarm ...", visible in every scope.
                    String script = "New-Alias -Name " + alias.FullName + " -Value " + cattr.VerbName + "-" + cattr.NounName + " -Option AllScope -Scope Global";
                    try
                    {
                        // Any exception, such as New-Alias refusing a name that already exists, is
                        // swallowed so one alias cannot stop the rest.
                        ScriptBlock.Create(script).Invoke();
                    }
                    catch (Exception)
                    {
                        //already exists, no-op
                    }
                }
            }
        }

        /// <summary>
        /// Maps engine log levels to PowerShell streams; levels other than Verbose, Debug and
        /// Warning write nothing.
        /// </summary>
        internal void WriteRASLog(string msg, LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Verbose:
                    WriteVerbose(msg);
                    break;
                case LogLevel.Debug:
                    WriteDebug(msg);
                    break;
                case LogLevel.Warning:
                    WriteWarning(msg);
                    break;
            }
        }
        public void Log(string message, LogLevel level)
        {
            WriteRASLog(message, level);
        }

        /// <summary>
        /// Stores the token in CurrentPSSession so the next cmdlet's ContextManager.Context call
        /// reuses this login; a null context leaves the stored token unchanged.
        /// </summary>
        public void OnAuthenticatedCallback(IContext peContext)
        {
            if (peContext != null)
            {
                CurrentPSSession.AuthToken = peContext.GetAuthToken();
            }
        }

        /// <summary>
        /// Anything implementing IList, arrays included, is enumerated so each element reaches the
        /// pipeline separately; other objects are written as one item.
        /// </summary>
        protected virtual void ReturnObj(object model)
        {
            WriteObject(model, model is IList);
        }

        protected virtual void OnContextCreated(Context context)
        {
        }
        protected virtual void ProcessCmdletRecord(IInputModel queryModel)
        {
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Console.WriteLine(System.String)")]
        internal static void OnSessionLogoff(SessionLoggedOffNotif notif)
        {
            // Writes to the host console, not a PowerShell stream: message "M" gives a blank line,
            // then "-- M --" in yellow; a null or empty message prints nothing.
            if (!string.IsNullOrEmpty(notif.Message))
            {
                Console.WriteLine();
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.WriteLine("-- " + notif.Message + " --");
                Console.ResetColor();
            }
        }
    }

    /// <summary>
    /// Used directly by cmdlets whose process takes no input model; ProcessRecord passes null.
    /// </summary>
    public abstract class RASCmdlet<TProcess> : RASCmdlet, IProcessHandler where TProcess : IProcess
    {
        protected override void ProcessCmdletRecord(IInputModel queryModel)
        {
            Context context = null;
            try
            {
                // Context for the token saved by OnAuthenticatedCallback.
                context = ContextManager.Context(CurrentPSSession.AuthToken);
                context.LogonType = LogonType.SecurePassword;
                context.EventBus = CurrentPSSession.EventBus;
                // Subclasses may adjust the context here before the process runs.
                OnContextCreated(context);
                // Native debug logging follows whether -Debug was given on this call.
                NativeMethods.EnableDebugLogs(MyInvocation.BoundParameters.ContainsKey("Debug"));
                // Native messages come back through Log, so they land on this cmdlet's Verbose,
                // Debug or Warning stream.
                NativeMethods.RemoteSettDll.Logger = this;

                if (queryModel != null)
                {
                    // Tells the model which parameter set PowerShell chose.
                    queryModel.SetParameterSetName(ParameterSetName);
                }
                // The process gets this handler, the model and the names of the parameters bound
                // on this call.
                ReturnObj(context.ExecuteProcess<TProcess>(this, queryModel, MyInvocation.BoundParameters.Keys.ToList()));
            }
            catch (RASException e)
            {
                // Only RASException becomes a non-terminating error record; other exceptions
                // propagate and stop the cmdlet.
                WriteError(new ErrorRecord(e, "", e.ErrorCategory, null));
            }
            finally
            {
                // Runs even when the process throws; the null check covers a failure inside
                // ContextManager.Context.
                context?.ClearLogger();
            }
        }

        protected override void ProcessRecord()
        {
            ProcessCmdletRecord(null);
        }

        protected virtual bool CanBeCalledOffline()
        {
            return false;
        }
    }

    /// <summary>
    /// PowerShell calls GetDynamicParameters before binding and binds command-line values onto the
    /// returned TQueryModel. ProcessRecord then passes that same instance on.
    /// </summary>
    public abstract class RASCmdlet<TQueryModel, TProcess> : RASCmdlet<TProcess>, IDynamicParameters where TQueryModel : IInputModel, new() where TProcess : IProcess
    {
        public TQueryModel QueryModel { get; set; }
        public override string GetResourceString(string baseName, string resourceId)
        {
            return base.GetResourceString(baseName, resourceId);
        }
        protected override void ProcessRecord()
        {
            ProcessCmdletRecord(QueryModel);
        }

        public object GetDynamicParameters()
        {
            // Each call yields a fresh model, so values from an earlier invocation do not carry
            // over.
            return QueryModel = new TQueryModel();
        }
    }
}
