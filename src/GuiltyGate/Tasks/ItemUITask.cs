/*
 * Keeps one ItemUIScreen for the task's whole lifetime, created in the constructor and destroyed
 * in Destroy. Pause and Resume only deactivate and reactivate its root.
 */
using SybeVo.StateManagement;
using SybeVo.Utils;
using SybeVo.Event;
using SybeVo.Input;
using GuiltyGate.UI;

namespace GuiltyGate.Tasks
{
    public class ItemUITask : Task
    {
        private ItemUIScreen m_screen;
    
        public ItemUITask()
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
            // PlayForward runs on every show, so it replays each time the task resumes, not just
            // the first time.
            if(show)
                m_screen.PlayForward();
        }
    
        public override void Update(float deltaTime)
        {
        
        }
    
        private void CreateScreen()
        {
            m_screen = new ItemUIScreen();
        }
    
        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
        }
    }
}
