/*
 * Builds a new OptionScreen each time the task is shown and destroys it each time it is hidden;
 * the constructor creates nothing. SetBackground and SetOption forward to whichever screen
 * currently exists.
 */
using System.Collections.Generic;
using SybeVo;
using SybeVo.StateManagement;
using SybeVo.Utils;
using SybeVo.Event;
using SybeVo.Input;
using GuiltyGate.UI;

namespace GuiltyGate.Tasks
{
    public class OptionTask : Task
    {
        private OptionScreen m_screen;
    
        public OptionTask()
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
            m_screen = new OptionScreen();
        }
    
        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
        }

        /// <summary>
        /// Needs a screen from Show(true) first. This task does not reapply values set here when a
        /// resume builds a new screen, so they must be set again.
        /// </summary>
        public void SetBackground(string backgroundPath)
        {
            m_screen.SetBackground(backgroundPath);
        }

        public void SetOption(List<string> options)
        {
            m_screen.SetOptions(options);
        }
    }
}
