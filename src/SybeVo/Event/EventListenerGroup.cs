/*
 * Collects event callbacks so they can be dropped together. Listen wraps each callback in a
 * listener and registers it with the EventManager under its event name. StopAll unregisters each
 * one and empties the group. A wrapper answers null while its enabled check returns false and
 * after it is stopped, so a call that still reaches it is ignored.
 */
using System;
using System.Collections.Generic;

namespace SybeVo.Event
{
    /// <summary>
    /// The event callbacks of one state or task. Each is heard only while its condition holds,
    /// and none once the group is stopped.
    /// </summary>
    public class EventListenerGroup
    {
        private class CallbackListener : IEventListener
        {
            public EventCallback Callback;
            public Func<bool> Enabled;
            public bool Stopped;

            public EventResult OnEvent(string eventName, object eventData)
            {
                // Enabled is called on every event received, so passing null to Listen makes the
                // first event throw.
                if (Stopped || !Enabled())
                {
                    return null;
                }
                return Callback(eventName, eventData);
            }
        }

        /// <summary>
        /// A list of pairs rather than a dictionary, so one event name can have several listeners
        /// and each entry keeps the name its listener is unregistered by.
        /// </summary>
        private List<KeyValuePair<string, CallbackListener>> m_listeners = new List<KeyValuePair<string, CallbackListener>>();

        public void Listen(string eventName, EventCallback callback, Func<bool> enabled)
        {
            var listener = new CallbackListener { Callback = callback, Enabled = enabled };
            m_listeners.Add(new KeyValuePair<string, CallbackListener>(eventName, listener));
            Services.Get<EventManager>().RegisterListener(eventName, listener);
        }

        public void StopAll()
        {
            foreach (var pair in m_listeners)
            {
                pair.Value.Stopped = true;
                Services.Get<EventManager>().UnregisterListener(pair.Key, pair.Value);
            }
            m_listeners.Clear();
        }
    }
}
