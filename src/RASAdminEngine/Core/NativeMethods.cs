using PSAdmin;

namespace RASAdminEngine.Core
{
    /// <summary>
    /// The one connection to the farm's native library.
    /// </summary>
    public static class NativeMethods
    {
        public static CRemoteSettings RemoteSettDll { get; } = new CRemoteSettings();

        public static void EnableDebugLogs(bool enable)
        {
            RemoteSettDll.DebugLogs = enable;
        }
    }
}
