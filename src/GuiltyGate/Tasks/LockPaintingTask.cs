/*
 * Keeps one LockPaintingScreen from construction until Destroy and switches its root on and off
 * through Show, Pause and Resume. Each show runs Init again, so that setup is redone on every
 * resume. Update does nothing.
 */
using UnityEngine;
using SybeVo;
using SybeVo.StateManagement;
using SybeVo.Event;
using SybeVo.Resource;
using SybeVo.Utils;
using SybeVo.Input;
using GuiltyGate.UI;

namespace GuiltyGate.Tasks
{
    public class LockPaintingTask : Task
    {
        private LockPaintingScreen m_screen;
    
        public LockPaintingTask()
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
            {
                m_screen.Init();
            }
        }
    
        public override void Update(float deltaTime)
        {
        
        }
    
        private void CreateScreen()
        {
            m_screen = new LockPaintingScreen();
        }
    
        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
        }
    }
}
