/*
 * Contracts between the engine and its callers: a context known by its auth token, input models
 * that carry bound parameter names, processes started with a model, process descriptions, and
 * callbacks for authentication and logging.
 */
using System;
using System.Collections.Generic;

namespace RASAdminEngine.Core.Interface
{
    public enum LogLevel
    {
        Verbose,
        Debug,
        Warning,
    }

    public enum NativeModuleCode
    {
        PSAdmin,
    }

    public interface IContext
    {
        string GetAuthToken();
    }

    public interface IInputModel
    {
        void SetParameterSetName(string parameterSetName);
        void SetBoundParameters(List<string> boundParameters);
        List<string> GetBoundParameters();
    }

    public interface IProcess
    {
        object BeginProcess(IInputModel model);
    }

    public interface IProcessInfo
    {
        bool UsesInputModel();
        Type GetModelType();
        /// <summary>
        /// Context.ExecuteProcess creates this type with Activator, passing the context, and casts
        /// the result to BaseProcess.
        /// </summary>
        Type GetProcessType();
    }

    public interface IProcessHandler
    {
        void OnAuthenticatedCallback(IContext context);
    }

    public interface ILoggingHandler
    {
        void Log(string message, LogLevel level);
    }

    public interface INativeModule
    {
        NativeModuleCode GetModuleCode();
    }

    public interface IAccountManagement
    {
        bool TranslateAccount(string Name, ref string SIDStr, ref string NameOnly, ref string DomainMachineBuiltin, ref bool bUser);
    }
}
