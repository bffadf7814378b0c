using System;
using PSAdmin;

namespace RASAdminEngine.Processes
{
    /// <summary>
    /// The cmdlet helper's AddListObj with the new object's values set by the process before it is saved.
    /// </summary>
    internal class NewListObjHelper : GenericCmdletHelper
    {
        private readonly Func<RASBaseObj, RASBaseObj> m_Update;

        internal NewListObjHelper(Func<RASBaseObj, RASBaseObj> update)
        {
            m_Update = update;
        }

        /// <summary>
        /// Returning true lets AddListObj go on and save whatever object the delegate returned,
        /// which may be a replacement.
        /// </summary>
        protected override bool UpdateNewListObject(ref RASBaseObj baseObj)
        {
            baseObj = m_Update(baseObj);
            return true;
        }
    }
}
