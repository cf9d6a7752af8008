/*
 * Builds a new LevelItemScreen_6N on every show and destroys it on every hide, so nothing on the
 * screen survives a pause. SWAP_LEFT and SWAP_RIGHT events go to the screen's swap methods, and
 * SelectItem forwards a chosen GameObject to it.
 */
using UnityEngine;
using SybeVo.StateManagement;
using SybeVo.Utils;
using SybeVo.Event;
using GuiltyGate.UI;

namespace GuiltyGate.Tasks
{
    public class LevelItemTask_6N : Task
    {
        private LevelItemScreen_6N m_screen;
    
        public LevelItemTask_6N()
        {
            ListenForEvent("SWAP_LEFT", OnSwapLeft);
            ListenForEvent("SWAP_RIGHT", OnSwapRight);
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
    
        public void SelectItem(GameObject item)
        {
            // SelectItem is ignored while no screen exists, for example between a pause and the
            // next resume.
            if(m_screen != null)
                m_screen.SelectItem(item);
        }
    
        private void CreateScreen()
        {
            // Destroying first keeps two Show(true) calls in a row from leaving the earlier screen
            // behind.
            DestroyScreen();
            m_screen = new LevelItemScreen_6N();
        }
    
        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
            // Nulling the field is what lets SelectItem detect that the screen is gone.
            m_screen = null;
        }
        
        private EventResult OnSwapLeft(string eventName, object eventData)
        {
            m_screen.SwapLeft();
            return null;
        }
    
        private EventResult OnSwapRight(string eventName, object eventData)
        {
            m_screen.SwapRight();
            return null;
        }
    }
}
