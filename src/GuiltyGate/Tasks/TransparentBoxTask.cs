/*
 * Keeps one TransparentBoxScreen for the task's lifetime and routes input to it: swap events call
 * the screen's swap methods, and mouse and touch input share one handler. Each show also calls
 * UpdateBooks, so the screen is refreshed on every resume.
 */
using SybeVo.StateManagement;
using SybeVo.Utils;
using SybeVo.Event;
using GuiltyGate.UI;
using SybeVo.Input;

namespace GuiltyGate.Tasks
{
    public class TransparentBoxTask : Task
    {
        private TransparentBoxScreen m_screen;
    
        public TransparentBoxTask()
        {
            ListenForEvent("SWAP_LEFT", OnSwapLeft);
            ListenForEvent("SWAP_RIGHT", OnSwapRight);
            ListenForEvent("MOUSE_INPUT", OnInput);
            ListenForEvent("TOUCH_INPUT", OnInput);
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
                m_screen.UpdateBooks();
        }
    
        public override void Update(float deltaTime)
        {
        
        }
    
        private void CreateScreen()
        {
            m_screen = new TransparentBoxScreen();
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
    
        private EventResult OnInput(string eventName, object eventData)
        {
            // Both MOUSE_INPUT and TOUCH_INPUT must carry InputData; any other payload makes this
            // cast throw.
            var data = (InputData)eventData;
            
            // The cursor follows ReleasedPosition on every input event, whatever its status, and a
            // release then also triggers OnMouseUp.
            m_screen.UpdateCursor(data.ReleasedPosition);

            if(data.Status == InputStatus.Released)
            {
                m_screen.OnMouseUp();
            }

            return null;
        }
    }
}
