using SybeVo.Event;

namespace SybeVo.StateManagement
{
    /// <summary>
    /// A part of a state that is shown while the state's current task state is in its mask. Its
    /// listeners are heard only while it is active, unless they ask to be heard while paused too.
    /// </summary>
    public abstract class Task
    {
        private EventListenerGroup m_listeners = new EventListenerGroup();

        public TaskManager TaskManager { get; set; }

        public bool IsActive { get; set; }

        public abstract void Pause();

        public abstract void Resume();

        public abstract void Show(bool show);

        public abstract void Update(float deltaTime);

        public virtual void Destroy()
        {
            m_listeners.StopAll();
        }

        protected void ListenForEvent(string eventName, EventCallback callback, bool whilePaused = false)
        {
            m_listeners.Listen(eventName, callback, () => whilePaused || IsActive);
        }
    }
}
