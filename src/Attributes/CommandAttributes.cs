using System;
using System.Linq;
using System.Management.Automation;

namespace PSAdmin.Attributes
{
    /// <summary>
    /// <see cref="Attribute"/> that, when present, contains a <see cref="CmdletAttribute"/> separate from the name of a class that is designned as a <see cref="System.Management.Automation.PSCmdlet"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class CmdletAliasAttribute : Attribute
    {
        private readonly string _FullName;

        /// <summary>
        /// The name of the Cmdlet.
        /// </summary>
        public string FullName { get { return _FullName; } }

        internal CmdletAliasAttribute(string verb, string name)
        {
            _FullName = verb + "-" + name;
        }
    }
}
