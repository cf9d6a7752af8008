using System.Collections.Generic;

namespace SybeVo.Event
{
    /// <summary>
    /// Sends each event to its listeners in the order they registered. The listeners are read
    /// from a copy, so a listener may register, leave or change states while an event is sent.
    /// </summary>
    public class EventManager
    {
        private Dictionary<string, List<IEventListener>> m_listeners = new Dictionary<string, List<IEventListener>>();

        public void RegisterListener(string eventName, IEventListener listener)
        {
            List<IEventListener> listeners;
            if (!m_listeners.TryGetValue(eventName, out listeners))
            {
                listeners = new List<IEventListener>();
                m_listeners[eventName] = listeners;
            }
            listeners.Add(listener);
        }

        public void UnregisterListener(string eventName, IEventListener listener)
        {
            List<IEventListener> listeners;
            if (m_listeners.TryGetValue(eventName, out listeners))
            {
                listeners.Remove(listener);
            }
        }

        public void SendEvent(string eventName, object eventData)
        {
            List<IEventListener> listeners;
            if (!m_listeners.TryGetValue(eventName, out listeners))
            {
                return;
            }

            foreach (IEventListener listener in listeners.ToArray())
            {
                listener.OnEvent(eventName, eventData);
            }
        }
    }
}
