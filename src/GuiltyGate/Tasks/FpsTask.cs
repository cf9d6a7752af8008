/*
 * Holds an FpsScreen and forwards each Update to it, skipping the call if the screen is null;
 * Pause, Resume and Show do nothing. TitleState registers it under STATE_TITLE in debug builds
 * only.
 */
using GuiltyGate.UI;
using SybeVo.StateManagement;
using SybeVo.Utils;

namespace GuiltyGate.Tasks
{
    public class FpsTask : Task
    {
        private FpsScreen m_screen;

        public FpsTask()
        {
            m_screen = new FpsScreen();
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
            if (m_screen == null)
            {
                return;
            }

            m_screen.Update(deltaTime);
        }
    }
}
