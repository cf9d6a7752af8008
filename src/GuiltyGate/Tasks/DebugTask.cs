/*
 * Creates a DebugScreen on construction and destroys it with the task. Pause, Resume, Show and
 * Update are empty, so state changes never hide or update the screen; TitleState adds this task in
 * debug builds only.
 */
using GuiltyGate.UI;
using SybeVo.StateManagement;
using SybeVo.Utils;
using UnityEngine;

namespace GuiltyGate.Tasks
{
    public class DebugTask : Task
    {
        private DebugScreen m_screen;

        public DebugTask()
        {
            m_screen = new DebugScreen();
        }

        public override void Destroy()
        {
            base.Destroy();
            Destroyable.Destroy(m_screen);
        }

        public override void Pause()
        {

        }

        public override void Resume()
        {

        }

        public override void Show(bool show)
        {

        }

        public override void Update(float deltaTime)
        {

        }
    }
}
