using System;
using System.Management.Automation;

namespace RASAdminEngine.Core.Exceptions
{
    /// <summary>
    /// Engine error categories; each has the value of the PowerShell category of the same name.
    /// </summary>
    public enum RASErrorCategory
    {
        ObjectNotFound = ErrorCategory.ObjectNotFound,
    }

    /// <summary>
    /// An error that reaches the user through RASCmdlet, with its PowerShell category.
    /// </summary>
    public class RASException : Exception
    {
        public ErrorCategory ErrorCategory { get; }

        public RASException(string message, ErrorCategory category, Exception inner = null) : base(message, inner)
        {
            ErrorCategory = category;
        }
    }

    public class RASOperationException : RASException
    {
        public RASOperationException(string message, RASErrorCategory category) : base(message, (ErrorCategory)category)
        {
        }
    }
}
