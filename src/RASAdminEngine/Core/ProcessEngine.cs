/*
 * Finds process classes by name and keeps the engine's shared services. Initialize scans the
 * executing assembly once for concrete subclasses of BaseProcess that are not open generic types,
 * and indexes them by class name, ignoring case. GetProcessByName calls it first, so lookups work
 * without an explicit start-up call. Services are registered per interface, built on the first
 * GetService for them, and then reused. ResolveParameterSet picks which [Parameter] set of a model
 * a call's bound names fit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Reflection;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Interface;

namespace RASAdminEngine.Core
{
    public class ProcessInfo : IProcessInfo
    {
        private readonly Type m_ProcessType;
        private readonly Type m_ModelType;

        /// <summary>
        /// Walks from the process type up through its base types; where a closed
        /// BaseProcess&lt;T&gt; appears, T is the model. A type derived only from the non-generic
        /// BaseProcess leaves the model type null.
        /// </summary>
        internal ProcessInfo(Type processType)
        {
            m_ProcessType = processType;
            for (var t = processType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(BaseProcess<>))
                {
                    m_ModelType = t.GetGenericArguments()[0];
                }
            }
        }

        public bool UsesInputModel()
        {
            return m_ModelType != null && !m_ModelType.IsAbstract && !m_ModelType.IsInterface;
        }

        public Type GetModelType()
        {
            return m_ModelType;
        }

        public Type GetProcessType()
        {
            return m_ProcessType;
        }
    }

    /// <summary>
    /// Holds the engine's services and finds its processes.
    /// </summary>
    public static class ProcessEngine
    {
        private static readonly Dictionary<Type, Lazy<object>> m_Services = new Dictionary<Type, Lazy<object>>();
        private static Dictionary<string, ProcessInfo> m_Processes;

        public static void AddSingleton<TService, TImplementation>() where TImplementation : TService, new()
        {
            // Registering the same TService again replaces the earlier registration. The instance
            // is not created here but on the first GetService for it.
            lock (m_Services) m_Services[typeof(TService)] = new Lazy<object>(() => new TImplementation());
        }

        public static TService GetService<TService>()
        {
            // An unregistered TService throws KeyNotFoundException. The first call for a service
            // builds the instance inside the lock.
            lock (m_Services) return (TService)m_Services[typeof(TService)].Value;
        }

        public static void Initialize(object configuration)
        {
            if (m_Processes == null)
            {
                // Names differing only in case fall into one group, and only the first type the
                // assembly lists is kept.
                m_Processes = Assembly.GetExecutingAssembly().GetTypes()
                    .Where(t => typeof(BaseProcess).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                    .GroupBy(t => t.Name, StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => new ProcessInfo(g.First()), StringComparer.OrdinalIgnoreCase);
            }
        }

        public static IProcessInfo GetProcessByName(string processName)
        {
            Initialize(null);
            ProcessInfo info;
            if (processName == null || !m_Processes.TryGetValue(processName, out info))
            {
                throw new RASException("Process " + processName + " was not found", ErrorCategory.ObjectNotFound);
            }
            return info;
        }

        /// <summary>
        /// The parameter set of the model's [Parameter] attributes that holds every bound parameter and all its mandatory ones.
        /// </summary>
        public static string ResolveParameterSet(List<string> boundParameters, IInputModel model)
        {
            var parameters = model.GetType().GetProperties()
                .Select(p => new { p.Name, Attributes = p.GetCustomAttributes<ParameterAttribute>().ToList() })
                .Where(p => p.Attributes.Count > 0).ToList();
            var sets = parameters.SelectMany(p => p.Attributes.Select(a => a.ParameterSetName))
                .Where(s => s != ParameterAttribute.AllParameterSets).Distinct().ToList();
            // A model whose parameters all use the default set, or that has no parameters,
            // resolves to AllParameterSets.
            if (sets.Count == 0)
            {
                return ParameterAttribute.AllParameterSets;
            }

            Func<ParameterAttribute, string, bool> inSet = (a, s) => a.ParameterSetName == s || a.ParameterSetName == ParameterAttribute.AllParameterSets;
            // Sets are tried in the order they were first found, and the first one that fits wins.
            // For CertificateProcModel with only Id bound, set Name fails because Id is not in it,
            // while set Id holds Id and its only mandatory parameter, so Id is returned. With
            // nothing bound, every set passes the bound-name test vacuously but misses a mandatory
            // parameter, so the exception below is thrown.
            foreach (var set in sets)
            {
                bool allBoundInSet = boundParameters.All(b => parameters.Any(p => string.Equals(p.Name, b, StringComparison.OrdinalIgnoreCase) && p.Attributes.Any(a => inSet(a, set))));
                bool mandatoryBound = parameters.Where(p => p.Attributes.Any(a => inSet(a, set) && a.Mandatory))
                    .All(p => boundParameters.Contains(p.Name, StringComparer.OrdinalIgnoreCase));
                if (allBoundInSet && mandatoryBound)
                {
                    return set;
                }
            }
            throw new RASException("Parameter set cannot be resolved using the specified named parameters.", ErrorCategory.InvalidArgument);
        }
    }
}
