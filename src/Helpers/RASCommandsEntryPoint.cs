/*
 * Lets callers outside PowerShell, including COM clients, run an engine process by name with JSON
 * parameters. RASCommands.Execute parses the JSON into a RASRequest and hands it to one shared
 * RASCommandsEntryPoint. The entry point keeps a static context built from the session token and
 * rebuilds it when it is missing or disconnected. It looks up the process, lets the request
 * deserialize the matching input model, and runs the process.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Interface;
using RASAdminEngine.Core.Parsing;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace PSAdmin.Helpers
{
    /// <summary>
    /// In the request, "cmd" names the process and "params" holds its properties as a JSON object.
    /// </summary>
    public class RASRequest
    {
        [JsonProperty("cmd")]
        public string ProcessName { get; set; }

        [JsonProperty("params")]
        public JObject Parameters { get; internal set; }

        public IInputModel GetInputModel(IProcessInfo processInfo)
        {
            // A process without an input model gets null, and ExecuteProcess then passes null
            // bound parameters as well.
            if (!processInfo.UsesInputModel())
            {
                return null;
            }

            // Deserializes into the model type the process declares, with SecureStringConverter in
            // the converter list.
            IInputModel model = (IInputModel)JsonConvert.DeserializeObject(Parameters.ToString(), processInfo.GetModelType(), new SecureStringConverter());
            // Every JSON property name counts as bound: {"Name":"a","Id":1} binds Name and Id.
            model.SetBoundParameters(Parameters.Properties().Select(p => p.Name).ToList());
            // With no PowerShell binder here, the parameter set is resolved from those bound
            // names.
            model.SetParameterSetName(ProcessEngine.ResolveParameterSet(model.GetBoundParameters(), model));

            return model;
        }
    }

    [ComVisible(true)]
    public static class RASCommands
    {
        /// <summary>
        /// Built by the static initializer, so the engine and context are set up before the first
        /// Execute and shared by all later calls.
        /// </summary>
        private static RASCommandsEntryPoint RASEntryPoint = new RASCommandsEntryPoint();
        public static object Execute(string command, string parameters)
        {
            RASRequest request = new RASRequest();
            request.ProcessName = command;
            // JObject.Parse throws when the string is not a JSON object.
            request.Parameters = JObject.Parse(parameters);
            return RASEntryPoint.ExecuteProcess(request);
        }
    }

    public class RASCommandsEntryPoint : IProcessHandler
    {
        /// <summary>
        /// Static, so every entry point instance shares one context and one token.
        /// </summary>
        internal static Context peContext;
        internal static string AuthToken;
        public RASCommandsEntryPoint()
        {
            Initialize();
        }

        public static void Initialize()
        {
            // The engine is reinitialized each time the connection is rebuilt.
            ProcessEngine.Initialize(null);
            AuthToken = CurrentPSSession.AuthToken;
            try
            {
                peContext = ContextManager.Context(AuthToken);
                peContext.LogonType = LogonType.SecurePassword;
                peContext.EventBus = CurrentPSSession.EventBus;
            }
            catch (RASException ex)
            {
                // On a RASException the error is only written to the console, and peContext keeps
                // the value it had before this call.
                Console.Write(ex);
            }
            finally
            {
                peContext?.ClearLogger();
            }
        }

        internal virtual IProcessInfo GetProcessByName(string processName)
        {
            return ProcessEngine.GetProcessByName(processName);
        }

        internal virtual object ExecuteProcess(RASRequest request)
        {
            //if RAS session is disconnected - recreate it
            if (peContext == null || !peContext.Session.IsConnected())
            {
                // Reconnects lazily on any call that finds no usable session.
                Initialize();
            }
            //These are undocumented processes so it is not possible for the caller to specify the type. We have to find out dynamically based on the command name.
            IProcessInfo processInfo = GetProcessByName(request.ProcessName);

            //throws exception if ProcessInfo isn't found
            IInputModel inputModel = request.GetInputModel(processInfo);

            // The process gets this handler, the model and its bound names; the result goes back
            // to the caller unchanged.
            return peContext.ExecuteProcess(processInfo, this, inputModel, inputModel?.GetBoundParameters());
        }

        /// <summary>
        /// Unlike RASCmdlet, this handler does not write the token back to CurrentPSSession.
        /// </summary>
        public void OnAuthenticatedCallback(IContext Context)
        {
        }
    }
}
