using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;

namespace RASAdminEngine.Processes
{
    /// <summary>
    /// What the farm-server processes share: finding a list object by the parameter set used, and changing it.
    /// </summary>
    internal static class ListObjects
    {
        /// <summary>
        /// The object of that ID (parameter set "Id"), else of that name in the site.
        /// </summary>
        internal static RASBaseObj Find(BaseCmdletHelper helper, RASObjects table, string parameterSet, uint id, string name, uint siteId, bool bLock = false)
        {
            // Any parameter set other than "Id" looks the object up by name. A SiteId that was not
            // passed is 0 here. Pass bLock = true when the object goes on to Update, which expects
            // it locked.
            return parameterSet == "Id" ? helper.GetListObjByID(table, id, bLock) : helper.GetListObjByName(table, siteId, name, bLock);
        }

        /// <summary>
        /// Applies a change to an object obtained with its lock and saves it; on failure the lock is released.
        /// </summary>
        internal static void Update(BaseCmdletHelper helper, RASBaseObj obj, Action change)
        {
            // If change throws, SetListObj is never reached, so nothing half-changed is saved.
            try
            {
                change();
                helper.SetListObj(obj);
            }
            catch
            {
                // Only the failure path unlocks here. The bare throw then rethrows the original
                // exception with its stack trace.
                helper.UnlockObj(obj);
                throw;
            }
        }

        /// <summary>
        /// Sets on obj, by name, the passed parameters that obj has as properties ("Enable" sets Enabled).
        /// </summary>
        internal static void SetPassed(object model, List<string> passed, object obj, params string[] except)
        {
            // Except also drops duplicate names. The match is case-sensitive, so except must use
            // the parameter names exactly as bound.
            foreach (string name in passed.Except(except))
            {
                // The model is still read under the passed name. Only the target property is
                // renamed, e.g. model.Enable is written to obj.Enabled.
                var target = obj.GetType().GetProperty(name == "Enable" ? "Enabled" : name);
                // A passed parameter with no matching property on either object is skipped without
                // error.
                if (target != null && model.GetType().GetProperty(name) != null)
                {
                    // The value is assigned as it is. A type that does not fit makes SetValue
                    // throw, and inside Update that releases the lock.
                    target.SetValue(obj, model.GetType().GetProperty(name).GetValue(model));
                }
            }
        }
    }

    /// <summary>
    /// A server chosen by name (and site) or by ID.
    /// </summary>
    public class ServerProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Server")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Server { get; set; }

        /// <summary>
        /// Not mandatory. Left out, it stays 0, and the lookup by name gets site 0.
        /// </summary>
        [Parameter(Mandatory = false, Position = 1, ParameterSetName = "Server")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }

        /// <summary>
        /// The range starts at 1, so 0 can never select an object by ID.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Id")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Id { get; set; }
    }

    /// <summary>
    /// A server by name (and site) or by ID; with neither, all the servers of the site.
    /// </summary>
    public class GetServerProcModel : BaseProcModel
    {
        /// <summary>
        /// Not mandatory, so the "Server" set can be bound with no name at all. Callers treat that
        /// as "list the whole site".
        /// </summary>
        [Parameter(Mandatory = false, Position = 0, ParameterSetName = "Server")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Server { get; set; }

        [Parameter(Mandatory = false, Position = 1, ParameterSetName = "Server")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }

        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Id")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Id { get; set; }
    }

    /// <summary>
    /// A server to add to a site.
    /// </summary>
    public class NewServerProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Server")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Server { get; set; }

        [Parameter(Mandatory = false, Position = 1, ParameterSetName = "Server")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }

        /// <summary>
        /// <para type="description">Adds the server without installing the RAS agent on it.</para>
        /// </summary>
        [Parameter(Mandatory = false, ParameterSetName = "Server")]
        public SwitchParameter NoInstall { get; set; }
    }

    /// <summary>
    /// An object chosen by name (and site) or by ID.
    /// </summary>
    public class NamedProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Name")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        [Parameter(Mandatory = false, Position = 1, ParameterSetName = "Name")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }

        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Id")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Id { get; set; }
    }

    /// <summary>
    /// An object by name (and site) or by ID; with neither, all the objects of the site.
    /// </summary>
    public class GetNamedProcModel : BaseProcModel
    {
        [Parameter(Mandatory = false, Position = 0, ParameterSetName = "Name")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        [Parameter(Mandatory = false, Position = 1, ParameterSetName = "Name")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint SiteId { get; set; }

        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Id")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Id { get; set; }
    }
}
