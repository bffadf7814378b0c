/*
 * Holds process-wide static state: a settable AuthToken and one EventBus created once and shared
 * by all callers.
 */
using RASAdminEngine.Core;

namespace PSAdmin.Helpers
{
    public static class CurrentPSSession
    {
        public static string AuthToken { get; set; }

        private static readonly EventBus _EventBus = new EventBus();
        public static EventBus EventBus { get { return _EventBus; } }
    }
}
