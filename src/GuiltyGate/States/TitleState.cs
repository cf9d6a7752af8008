/*
 * Starts the game's front end. Init plays the title music, creates two task states, registers its
 * listeners and tasks, then enters STATE_UPDATE. EVENT_TRIGGER_TITLE moves the task manager to
 * STATE_TITLE, and EVENT_TITLE_START_CLICKED replaces this whole state with a new MainGameState.
 */
using GuiltyGate.Tasks;
using SybeVo;
using SybeVo.Audio;
using SybeVo.Event;
using SybeVo.StateManagement;
using UnityEngine;

namespace GuiltyGate.States
{
    /// <summary>
    /// Title screen state. It plays the title music, registers the update and title task states,
    /// and enters the update check first, which leads on to the title.
    /// </summary>
    public class TitleState : State
    {
        public long STATE_UPDATE;
        public long STATE_TITLE;

        public TitleState(StateManager stateManager)
            : base(stateManager)
        {

        }

        public override void Init()
        {
            InitSfx();
            InitState();
            InitListener();
            InitTask();

            TaskManager.ChangeState(STATE_UPDATE);
        }

        private void InitSfx()
        {
            Services.Get<AudioManager>().PlayBGM("Audio/BGM/Title_BGM", 1.0f);
        }

        private void InitState()
        {
            STATE_UPDATE = TaskManager.CreateTask();
            STATE_TITLE = TaskManager.CreateTask();
        }

        private void InitListener()
        {
            ListenForEvent("EVENT_TRIGGER_TITLE", OnTriggerTitle);
            ListenForEvent("EVENT_TITLE_START_CLICKED", OnTitleStartClicked);
        }

        private void InitTask()
        {
            TaskManager.AddTask(new VersionUpdateTask(), STATE_UPDATE);
            TaskManager.AddTask(new TitleTask(), STATE_TITLE);
            // DebugTask and FpsTask are registered under STATE_TITLE next to TitleTask; release
            // builds never create them.
            if (Debug.isDebugBuild)
            {
                TaskManager.AddTask(new DebugTask(), STATE_TITLE);
                TaskManager.AddTask(new FpsTask(), STATE_TITLE);
            }
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public override void Update(float deltaTime)
        {
            // Task updates are left to the base State here, unlike MainGameState, which ticks
            // selected tasks itself.
            base.Update(deltaTime);
        }

        private EventResult OnTriggerTitle(string eventName, object eventData)
        {
            TaskManager.ChangeState(STATE_TITLE);
            return null;
        }

        private EventResult OnTitleStartClicked(string eventName, object eventData)
        {
            // MainGameState's constructor runs here, before its Init, and removes the Canvas Image
            // child.
            StateManager.ChangeState(new MainGameState(StateManager));
            return null;
        }
    }
}
