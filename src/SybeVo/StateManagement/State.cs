using SybeVo.Event;

namespace SybeVo.StateManagement
{
    /// <summary>
    /// A state of the game with its own tasks. Its listeners are heard until it is destroyed.
    /// </summary>
    public abstract class State
    {
        private EventListenerGroup m_listeners = new EventListenerGroup();

        protected State(StateManager stateManager)
        {
            StateManager = stateManager;
            TaskManager = new TaskManager();
        }

        public StateManager StateManager { get; private set; }

        public TaskManager TaskManager { get; private set; }

        public abstract void Init();

        public virtual void Destroy()
        {
            m_listeners.StopAll();
            TaskManager.Destroy();
        }

        public virtual void Update(float deltaTime)
        {
            TaskManager.Update(deltaTime);
        }

        protected void ListenForEvent(string eventName, EventCallback callback)
        {
            m_listeners.Listen(eventName, callback, () => true);
        }
    }
}
