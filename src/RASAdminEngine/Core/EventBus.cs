/*
 * Delivers messages to subscribers by type: handlers are stored as plain delegates, and each
 * Publish calls those that are Action<T> for the message's type, in subscription order.
 */
using System;
using System.Collections.Generic;

namespace RASAdminEngine.Core
{
    /// <summary>
    /// Hands each published message to the subscribers of its type.
    /// </summary>
    public class EventBus
    {
        private readonly List<Delegate> m_Subscribers = new List<Delegate>();

        public void Subscribe<T>(Action<T> handler)
        {
            lock (m_Subscribers) m_Subscribers.Add(handler);
        }

        public void Publish<T>(T message)
        {
            List<Delegate> subscribers;
            // Copying the list under the lock lets handlers run unlocked and lets them subscribe
            // without changing the list being enumerated.
            lock (m_Subscribers) subscribers = new List<Delegate>(m_Subscribers);
            foreach (var handler in subscribers)
            {
                (handler as Action<T>)?.Invoke(message);
            }
        }
    }
}

namespace RASAdminEngine.Core.Events
{
    public class SessionLoggedOffNotif
    {
        public string Message { get; }

        public SessionLoggedOffNotif(string message)
        {
            Message = message;
        }
    }
}
