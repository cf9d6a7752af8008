namespace SybeVo.StateManagement
{
    /// <summary>
    /// Holds the current state. A change destroys the current state before the next one starts.
    /// </summary>
    public class StateManager
    {
        public State CurrentState { get; private set; }

        public void ChangeState(State next)
        {
            if (CurrentState != null)
            {
                CurrentState.Destroy();
            }

            CurrentState = next;
            next.Init();
        }

        public void Update(float deltaTime)
        {
            if (CurrentState != null)
            {
                CurrentState.Update(deltaTime);
            }
        }
    }
}
