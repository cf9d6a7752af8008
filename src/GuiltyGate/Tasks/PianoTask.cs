/*
 * Keeps one PianoScreen alive from construction until Destroy. Show, Pause and Resume only
 * activate or deactivate its root, and Update does nothing.
 */
using SybeVo.StateManagement;
using SybeVo.Utils;
using SybeVo.Event;
using SybeVo.Input;
using GuiltyGate.UI;

namespace GuiltyGate.Tasks
{
    public class PianoTask : Task
    {
        private PianoScreen m_screen;
    
        public PianoTask()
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
        }
    
        public override void Update(float deltaTime)
        {
        
        }
    
        private void CreateScreen()
        {
            m_screen = new PianoScreen();
        }
    
        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
        }
    }
}
