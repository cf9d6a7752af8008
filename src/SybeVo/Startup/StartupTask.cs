namespace SybeVo.Startup
{
    /// <summary>
    /// One step of the startup, run by the StartupTaskManager until it is done.
    /// </summary>
    public abstract class StartupTask
    {
        public abstract void Start();

        public virtual void Update(float deltaTime)
        {
        }

        public abstract bool IsDone();
    }
}
