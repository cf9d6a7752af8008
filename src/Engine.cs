/*
 * Unity component that boots the game and then drives it each frame. Awake publishes this object
 * through the static Instance, sets the debugger log flag to false and resets the time scale.
 * Start builds the state manager and a startup task manager holding the services task. Update
 * ticks the startup tasks each frame, and only once they finish does it enter the title state and
 * then advance level time, input and the current state.
 */
using SybeVo.StateManagement;
using SybeVo.Startup;
using SybeVo.Utils;
using UnityEngine;

public class Engine : MonoBehaviour
{
    private StateManager m_stateManager;
    private StartupTaskManager m_startupTaskManager;

    /// <summary>
    /// Set in Awake, so Instance is null until some Engine has awoken, and the last one to wake
    /// wins.
    /// </summary>
    private static Engine m_instance;
    public static Engine Instance { get { return m_instance; } }

    public Engine()
    {
    }

    private void Awake()
    {
        Debugger.EnableLog = false;
        m_instance = this;
        Time.timeScale = 1.0f;
    }

    // Use this for initialization
    void Start()
    {
        m_stateManager = new StateManager();
        m_startupTaskManager = new StartupTaskManager();

        m_startupTaskManager.AddTask(new StartupServicesTask());

        m_startupTaskManager.Start();
    }

    private bool AreStartupTaskDone(float deltaTime)
    {
        return (m_startupTaskManager.IsDone());
    }

    // Update is called once per frame
    void Update()
    {
        m_startupTaskManager.Update(Time.deltaTime);
        // The task manager is ticked before this check, so startup keeps progressing while
        // everything below waits.
        if (!AreStartupTaskDone(Time.deltaTime)) return;
        if (m_stateManager.CurrentState == null)
        {
            // The title state is created only on the first frame after startup ends, and that
            // frame returns before any state update.
            m_stateManager.ChangeState(new GuiltyGate.States.TitleState(m_stateManager));
            return;
        }

        // The state is matched by type name, so level time runs in every state except one named
        // exactly "TitleState".
        if (m_stateManager.CurrentState.GetType().Name != "TitleState")
        {
            SybeVo.Services.Get<GuiltyGate.Data.ClientData>().Game.UpdateLevelTime(Time.deltaTime);
        }

        SybeVo.Services.Get<SybeVo.Input.InputManager>().Update(Time.deltaTime);
        m_stateManager.Update(Time.deltaTime);
    }
}
