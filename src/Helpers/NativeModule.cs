/*
 * Implements INativeModule by returning NativeModuleCode.PSAdmin every time, with no state of its
 * own.
 */
using RASAdminEngine.Core.Interface;
using System.Diagnostics.CodeAnalysis;

namespace PSAdmin.Helpers
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    class NativeModule : INativeModule
    {
        public NativeModuleCode GetModuleCode()
        {
            return NativeModuleCode.PSAdmin;
        }
    }
}
