/*
 * Holds a CodeScreen created and destroyed with the task, for STATE_CODE, which MainGameState
 * enters on EVENT_CODE_OPEN and leaves on EVENT_CODE_CLOSE. Pause and Resume go through Show,
 * which toggles the screen root and plays its forward animation again on each show; Update is
 * empty.
 */
using GuiltyGate.UI;
using SybeVo.StateManagement;
using SybeVo.Utils;

namespace GuiltyGate.Tasks
{
    public class CodeTask : Task
    {
        private CodeScreen m_screen;
        
        public CodeTask()
        {
            CreateScreen();
        }

        public override void Destroy()
        {
            base.Destroy();
            Destroyable.Destroy(m_screen);
        }

        public override void Pause()
        {
            Show(false);
        }

        public override void Resume()
        {
            Show(true);
        }

        public override void Show(bool show)
        {
            m_screen.Root.SetActive(show);

            if (show)
            {
                m_screen.PlayForward();
            }
        }

        public override void Update(float deltaTime)
        {

        }

        private void CreateScreen()
        {
            m_screen = new CodeScreen();
        }

        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
        }
    }
}
