/*
 * Keeps one NotationScreen from construction until Destroy, toggling its root through Show, Pause
 * and Resume. Each show calls Init again, so the screen's setup repeats on every resume.
 */
using SybeVo.StateManagement;
using SybeVo.Utils;
using SybeVo.Event;
using SybeVo.Input;
using GuiltyGate.UI;

namespace GuiltyGate.Tasks
{
    public class NotationTask : Task
    {
        private NotationScreen m_screen;
    
        public NotationTask()
        {
            CreateScreen();
        }
    
        public override void Destroy()
        {
            base.Destroy();
            DestroyScreen();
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
            if(show)
                m_screen.Init();
        }
    
        public override void Update(float deltaTime)
        {
        
        }
    
        private void CreateScreen()
        {
            m_screen = new NotationScreen();
        }
    
        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
        }
    }
}
