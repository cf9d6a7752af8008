/*
 * Keeps one MainUIScreen and shows it for every chapter except "0". SetChapter only records the
 * chapter, which takes effect on the next Show, Pause or Resume.
 */
using SybeVo.StateManagement;
using SybeVo.Utils;
using SybeVo.Event;
using GuiltyGate.UI;

namespace GuiltyGate.Tasks
{
    public class MainUITask : Task
    {
        private MainUIScreen m_mainUIScreen;
        private string m_chapter;
    
        public MainUITask()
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
            // A chapter that was never set is null, which differs from "0", so the UI is shown.
            if(show && m_chapter != "0")
            {
                // PlayForward runs only when the root goes from inactive to active, so repeated
                // Show(true) calls do not replay it.
                if(!m_mainUIScreen.Root.activeSelf)
                {
                    m_mainUIScreen.Root.SetActive(true);
                    m_mainUIScreen.PlayForward();
                }
            }
            else
                m_mainUIScreen.Root.SetActive(false);
        }
    
        public override void Update(float deltaTime)
        {

        }
    
        private void CreateScreen()
        {
            // The guard keeps a second call from replacing a live screen.
            if(m_mainUIScreen == null)
                m_mainUIScreen = new MainUIScreen();
        }
    
        private void DestroyScreen()
        {
            Destroyable.Destroy(m_mainUIScreen);
            m_mainUIScreen = null;
        }

        public void SetChapter(string chapter)
        {
            m_chapter = chapter;
        }
    }
}
