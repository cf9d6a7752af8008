/*
 * Keeps one OSScreen from construction until Destroy and only toggles its root when the task is
 * shown or hidden. SetOSKey forwards a key to that screen, and since this task never rebuilds the
 * screen, nothing here resets it on resume.
 */
using SybeVo.StateManagement;
using SybeVo.Utils;
using SybeVo.Event;
using GuiltyGate.UI;

namespace GuiltyGate.Tasks
{
    public class OSTask : Task
    {
        private OSScreen m_screen;
    
        public OSTask()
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
        }
    
        public override void Update(float deltaTime)
        {
        
        }
    
        private void CreateScreen()
        {
            m_screen = new OSScreen();
        }
    
        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
        }

        public void SetOSKey(string key)
        {
            m_screen.SetOSKey(key);
        }
    }
}
