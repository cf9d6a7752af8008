/*
 * Shows a loading screen for at least LOADING_TIME seconds while PreloadManager loads the last
 * chapter recorded in game data, then announces that loading is done. Each Show(true) stops
 * background music, resets the timer, rereads the chapter and starts a new preload, and
 * Show(false) removes the screen. The first completion sends EVENT_FIRST_LOADING_DONE with no
 * payload; later ones send EVENT_LOADING_DONE with the chapter, and SetFirstLoad can switch
 * between the two.
 */
using UnityEngine;
using SybeVo;
using SybeVo.StateManagement;
using SybeVo.Event;
using SybeVo.Preload;
using SybeVo.Audio;
using SybeVo.Utils;
using GuiltyGate.UI;
using GuiltyGate.Data;

namespace GuiltyGate.Tasks
{
    public class LoadingTask : Task
    {
        /// <summary>
        /// Minimum seconds the screen stays up even if preloading finishes sooner.
        /// </summary>
        private const float LOADING_TIME = 2.0f;

        private LoadingScreen m_screen;
        private float m_timer;
        private GameData m_gameData;
        private string m_loadLevel;
        private PreloadManager m_preloadManager;
        private bool m_firstLoad = true;
    
        public LoadingTask()
        {
            m_gameData = Services.Get<ClientData>().Game;
            m_loadLevel = m_gameData.Data.LastChapter;
            m_preloadManager = Services.Get<PreloadManager>();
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
            {
                Services.Get<AudioManager>().StopBGM();
                CreateScreen();
            }
            else
                DestroyScreen();
        }
    
        public override void Update(float deltaTime)
        {
            // Update expects Show(true) to have built m_screen already.
            m_timer += deltaTime;
            m_screen.Update(deltaTime);
            // Both conditions are required: with 0.5 s frames, the fourth call reaches 2.0 s, and
            // if preloading is still running the event waits for it. The event is then sent on
            // every call while both conditions hold.
            if(m_timer >= LOADING_TIME && m_preloadManager.isReady)
            {
                if(m_firstLoad)
                {
                    m_firstLoad = false;
                    Services.Get<EventManager>().SendEvent("EVENT_FIRST_LOADING_DONE", null);
                }
                else
                {
                    Services.Get<EventManager>().SendEvent("EVENT_LOADING_DONE", m_loadLevel);
                }
            }
        }
    
        private void CreateScreen()
        {
            m_timer = 0;
            m_screen = new LoadingScreen();
            // Rereading LastChapter here picks up a chapter that was saved after the constructor
            // ran.
            m_loadLevel = m_gameData.Data.LastChapter;
            m_preloadManager.StartPreload(m_loadLevel);
        }
    
        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
        }

        public void SetFirstLoad(bool enable)
        {
            m_firstLoad = enable;
        }
    }
}
