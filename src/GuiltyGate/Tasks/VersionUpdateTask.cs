/*
 * On show, checks whether a newer version exists by downloading a version text from URL and
 * comparing it with the local GuiltyGateVersion text asset. A newer server version creates
 * VersionUpdateScreen. An equal or older version, no network connection, or a timeout sends
 * EVENT_TRIGGER_TITLE instead. The download runs as a coroutine on Engine.Instance and reports
 * back through LoadCallback, while Update counts time toward TIMEOUT.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using SybeVo;
using SybeVo.StateManagement;
using SybeVo.Resource;
using SybeVo.Utils;
using SybeVo.Json;
using SybeVo.Event;
using GuiltyGate.UI;

namespace GuiltyGate.Tasks
{
    public class VersionUpdateTask : Task
    {
        /// <summary>
        /// Seconds allowed for the check before falling through to the title.
        /// </summary>
        private const float TIMEOUT = 6.0f;
        /// <summary>
        /// Remote text expected to hold version JSON; it is fetched with a plain GET.
        /// </summary>
        private const string URL = "https://docs.google.com/uc?authuser=1&id=YOUR_VERSION_FILE_ID";

        private VersionUpdateScreen m_screen;
        private float m_timer;
        /// <summary>
        /// Set only when the update screen is created; it stops the timeout branch in Update and is
        /// never reset.
        /// </summary>
        private bool m_loaded = false;
    
        public VersionUpdateTask()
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
                CheckLatestUpdate();
            else
                DestroyScreen();
        }
    
        public override void Update(float deltaTime)
        {
            m_timer += deltaTime;
            if(m_timer >= TIMEOUT && !m_loaded)
            {
                // StopAllCoroutines halts every coroutine on Engine.Instance, not just the
                // download, so a late response never reaches LoadCallback.
                Engine.Instance.StopAllCoroutines();
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_TITLE", null);
            }
        }
    
        private void CreateScreen()
        {
            // Setting m_loaded before building the screen keeps the timeout from firing afterward.
            m_loaded = true;
            DestroyScreen();
            m_screen = new VersionUpdateScreen();
        }
    
        private void DestroyScreen()
        {
            Destroyable.Destroy(m_screen);
        }
    
        private void CheckLatestUpdate()
        {
            // Each check gets its own TIMEOUT.
            m_timer = 0;
            // With no connection at all, the check is skipped and the title is triggered at once.
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_TITLE", null);
                return;
            }
                
            Engine.Instance.StartCoroutine(LoadVersionData(LoadCallback));
        }

        private IEnumerator LoadVersionData(Action<string> callback)
        {
            // The using block disposes the WWW only after the callback has received its text.
            using (WWW www = new WWW(URL))
            {
                // Yielding the WWW suspends the coroutine until the request completes.
                yield return www;
                if (callback != null)
                {
                    callback(www.text);
                }
            }
        }

        private void LoadCallback(string serverVersion)
        {
            // The asset is checked out just long enough to read its text, then checked back in.
            var textAsset = Services.Get<ResourceManager>().CheckOut<TextAsset>("GuiltyGateVersion", true);
            string localVersion = textAsset.text;
            Services.Get<ResourceManager>().CheckIn("GuiltyGateVersion");

            Debugger.Log("Server version = " + serverVersion);
            Debugger.Log("Local version = " + localVersion);

            // Both texts must be JSON that maps onto SybeVo.Version.
            var localData = JsonConverter.Deserialize<SybeVo.Version>(localVersion);
            var serverData = JsonConverter.Deserialize<SybeVo.Version>(serverVersion);

            // Versions compare by major, then minor, then revision. For example, local 1.2.5
            // against server 1.3.0 passes the minor test and shows the update screen, while local
            // 2.0.0 against server 1.9.9, or two equal versions, fall through to the title.
            if(localData.major < serverData.major)
            {
                CreateScreen();
                return;
            }
            else if(localData.major == serverData.major && localData.minor < serverData.minor)
            {
                CreateScreen();
                return;
            }
            else if(localData.major == serverData.major && localData.minor == serverData.minor && localData.revision < serverData.revision)
            {
                CreateScreen();
                return;
            }
            
            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_TITLE", null);
        }
    }
}
