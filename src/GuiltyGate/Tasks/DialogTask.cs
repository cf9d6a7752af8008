/*
 * Owns the DialogScreen that MainGameState fills through SetDialog whenever a dialog is triggered.
 * Each SetDialog first reports the dialog key with the saved chapter to analytics, then passes the
 * data to the screen. Update forwards frame time to the screen, and MainGameState calls it only
 * while STATE_DIALOG is current.
 */
using GuiltyGate.Analytics;
using GuiltyGate.Data;
using GuiltyGate.UI;
using SybeVo;
using SybeVo.StateManagement;
using SybeVo.Utils;

namespace GuiltyGate.Tasks
{
    public class DialogTask : Task
    {
        private DialogScreen m_screen;

        public DialogTask()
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

            // Each time the task is shown, the screen is initialised again.
            if (show)
            {
                m_screen.Init();
            }
        }

        public override void Update(float deltaTime)
        {
            if (m_screen != null)
            {
                m_screen.Update(deltaTime);
            }
        }

        private void CreateScreen()
        {
            DestroyScreen();
            m_screen = new DialogScreen();
        }

        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
        }

        public void SetDialog(DialogData dialog)
        {
            GameData game = Services.Get<ClientData>().Game;
            Services.Get<GuiltyGateAnalytics>().SendDialogTriggerEvent(game.Data.LastChapter, dialog.Key);
            m_screen.SetDialog(dialog);
        }
    }
}
