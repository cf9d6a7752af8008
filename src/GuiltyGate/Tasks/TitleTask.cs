/*
 * Creates a TitleScreen whenever the task is shown and destroys it whenever it is hidden, so no
 * title screen exists before the first Show(true) or while the task is paused.
 */
using SybeVo.StateManagement;
using SybeVo.Utils;
using SybeVo.Event;
using GuiltyGate.UI;

namespace GuiltyGate.Tasks
{
    public class TitleTask : Task
    {
        private TitleScreen m_screen;
    
        public TitleTask()
        {
        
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
            if(show)
                CreateScreen();
            else
                DestroyScreen();
        }
    
        public override void Update(float deltaTime)
        {
        
        }
    
        private void CreateScreen()
        {
            m_screen = new TitleScreen();
        }
    
        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
        }
    }
}
