/*
 * Keeps one VendingMachineScreen from construction until Destroy, toggling its root through Show,
 * Pause and Resume and calling Init each time it is shown. SWAP_LEFT and SWAP_RIGHT events go to
 * the screen's swap methods, and Update does nothing.
 */
using SybeVo.StateManagement;
using SybeVo.Event;
using GuiltyGate.UI;
using SybeVo.Utils;

namespace GuiltyGate.Tasks
{
    public class VendingMachineTask : Task
    {
        private VendingMachineScreen m_screen;
    
        public VendingMachineTask()
        {
            ListenForEvent("SWAP_LEFT", OnSwapLeft);
            ListenForEvent("SWAP_RIGHT", OnSwapRight);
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
            m_screen = new VendingMachineScreen();
        }
    
        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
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
