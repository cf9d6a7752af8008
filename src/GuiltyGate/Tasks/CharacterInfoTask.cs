/*
 * Keeps one CharacterInfoScreen for the life of the task, shown in the info state. Pause and
 * Resume both go through Show, which toggles the screen's root object and plays its forward
 * animation each time it is shown; Update does nothing.
 */
using GuiltyGate.UI;
using SybeVo.StateManagement;
using SybeVo.Utils;

namespace GuiltyGate.Tasks
{
    public class CharacterInfoTask : Task
    {
        private CharacterInfoScreen m_screen;

        public CharacterInfoTask()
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
            m_screen = new CharacterInfoScreen();
        }

        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
        }
    }
}
