using System;
using System.Collections.Generic;
using System.Linq;
using PSAdmin;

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
            return parameterSet == "Id" ? helper.GetListObjByID(table, id, bLock) : helper.GetListObjByName(table, siteId, name, bLock);
        }

        /// <summary>
        /// Applies a change to an object obtained with its lock and saves it; on failure the lock is released.
        /// </summary>
        internal static void Update(BaseCmdletHelper helper, RASBaseObj obj, Action change)
        {
            try
            {
                change();
                helper.SetListObj(obj);
            }
            catch
            {
                helper.UnlockObj(obj);
                throw;
            }
        }

        /// <summary>
        /// Sets on obj, by name, the passed parameters that obj has as properties ("Enable" sets Enabled).
        /// </summary>
        internal static void SetPassed(object model, List<string> passed, object obj, params string[] except)
        {
            foreach (string name in passed.Except(except))
            {
                var target = obj.GetType().GetProperty(name == "Enable" ? "Enabled" : name);
                if (target != null && model.GetType().GetProperty(name) != null)
                {
                    target.SetValue(obj, model.GetType().GetProperty(name).GetValue(model));
                }
            }
        }
    }
}
