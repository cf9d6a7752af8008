/*
 * Keeps a set of resources loaded for the current level and swaps that set when the level changes.
 * StartPreload builds the wanted list from four sources: map backgrounds, sound effects, character
 * images and dialog backgrounds. It then checks in anything loaded earlier that is no longer
 * wanted, drops wanted items that are already loaded, and starts an async load for each item left.
 * m_loadedObjects persists between calls as the record of what is held, while m_loadingObjects
 * holds the names still pending. isReady becomes true when nothing is pending, either at once or
 * when the last async callback arrives.
 */
using System;
using System.Collections.Generic;
using SybeVo.Utils;
using GuiltyGate.Data;
using SybeVo.Resource;

namespace SybeVo.Preload
{
    public class PreloadManager
    {
        /// <summary>
        /// Cleared at the start of every StartPreload and set again only when the pending list is
        /// empty.
        /// </summary>
        public bool isReady = false;
        
        private ResourceManager m_resourceManager = null;

        /// <summary>
        /// Names this manager has started loading and not yet checked in; kept across StartPreload
        /// calls.
        /// </summary>
        private List<string> m_loadedObjects = null;

        /// <summary>
        /// Names wanted for the current level that have not finished loading; trimmed by
        /// ReleasePreloadObjects and by each async callback.
        /// </summary>
        private List<string> m_loadingObjects = null;

        public PreloadManager()
        {
            m_resourceManager = Services.Get<ResourceManager>();

            m_loadedObjects = new List<string>();
            m_loadingObjects = new List<string>();
        }

        /// <summary>
        /// Start preload resource.
        /// </summary>
        /// <param name="preloadLevel">Preload level.</param>
        public void StartPreload(string preloadLevel)
        {
            // The order matters. The wanted list must exist before the release step can tell which
            // loaded items to keep, and the release step must trim that list before loading starts
            // so kept items are not loaded twice.
            isReady = false;

            GetPreloadObjects(preloadLevel);

            ReleasePreloadObjects();
            
            LoadPreloadObjects();
        }

        /// <summary>
        /// Get all preload objects.
        /// </summary>
        /// <param name="preloadLevel">Preload level.</param>
        private void GetPreloadObjects(string preloadLevel)
        {
            m_loadingObjects.AddRange(GetPreloadBackgroundTextures(preloadLevel));
            m_loadingObjects.AddRange(GetPreloadSfx(preloadLevel));
            m_loadingObjects.AddRange(GetPreloadCharacterTextures(preloadLevel));
            m_loadingObjects.AddRange(GetPreloadDialogBackgroundTextures(preloadLevel));
        }

        /// <summary>
        /// Releases useless preload objects.
        /// </summary>
        private void ReleasePreloadObjects()
        {
            // On the first call nothing has been loaded yet, so there is nothing to release.
            if (m_loadedObjects.Count == 0)
            {
                return;
            }

            for (int i = 0; i < m_loadedObjects.Count; i++)
            {
                // For example, loaded [A, B, C] and wanted [B, D] checks in A and C, keeps B, and
                // leaves only D pending.
                if (!m_loadingObjects.Contains(m_loadedObjects[i]))
                {
                    // Not found, release this object.
                    Debugger.Log("Release object : " + m_loadedObjects[i]);
                    m_resourceManager.CheckIn(m_loadedObjects[i]);
                    m_loadedObjects.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the index on the element that slid into
                    // the removed slot.
                    i--;
                }
                else
                {
                    // Found, remove preload queue for preload goes faster.
                    m_loadingObjects.Remove(m_loadedObjects[i]);
                }
            }
        }

        /// <summary>
        /// Loads need preload objects.
        /// </summary>
        private void LoadPreloadObjects()
        {
            // When everything wanted is already loaded, readiness is set here because no callback
            // will arrive.
            if (m_loadingObjects.Count == 0)
            {
                isReady = true;      
                return;
            }

            // Add preload objects, don't release when return to title.
            m_loadedObjects.AddRange(m_loadingObjects);
            // Names are added to the loaded record before any load starts rather than in the
            // callback, so a later StartPreload already treats them as held.
            for (int i = 0; i < m_loadingObjects.Count; i++)
            {
                Debugger.Log("Loading object : " + m_loadingObjects[i]);
                // Each load runs as a coroutine on Engine.Instance and reports back to
                // AsyncCallback with the resource name.
                Engine.Instance.StartCoroutine(m_resourceManager.LoadResourceAsync(m_loadingObjects[i], AsyncCallback));
            }
        }

        /// <summary>
        /// Async callback.
        /// </summary>
        /// <param name="name">Name.</param>
        private void AsyncCallback(string name)
        {
            Debugger.Log("Load finish : " + name);

            // Removes one occurrence of the finished name; readiness follows once the last pending
            // name is gone.
            m_loadingObjects.Remove(name);
            if (m_loadingObjects.Count == 0)
            {
                isReady = true;
            }
        }

        /// <summary>
        /// Gets the preload background textures.
        /// </summary>
        /// <returns>The preload background textures.</returns>
        /// <param name="level">Level.</param>
        private static List<string> GetPreloadBackgroundTextures(string level)
        {
            List<string> assets = new List<string>();

            // Level "0" also preloads the chapter 1 maps, switch-off variants included. Other
            // levels list only N and E images, which matches GetBackgroundPath folding every
            // non-zero chapter's facing onto N or E.
            if (level == "0")
            {
                assets.Add("Maps/0/N");
                assets.Add("Maps/0/W");
                assets.Add("Maps/1/N");
                assets.Add("Maps/1/E");
                assets.Add("Maps/1/N_Off");
                assets.Add("Maps/1/E_Off");
            }
            else if (level.Contains("6"))
            {
                assets.Add("Maps/6/N");
                assets.Add("Maps/6/E");
            }
            else
            {
                assets.Add("Maps/1/N");
                assets.Add("Maps/1/E");

                // Only level "1" adds the "_Off" variants, the same chapter for which
                // GetBackgroundPath adds that suffix.
                if (level == "1")
                {
                    assets.Add("Maps/1/N_Off");
                    assets.Add("Maps/1/E_Off");
                }
            }

            return assets;
        }

        /// <summary>
        /// Get preload sfx.
        /// </summary>
        /// <param name="level">Level.</param>
        private static List<string> GetPreloadSfx(string level)
        {
            List<string> assets = new List<string>();
            // These eight clips are wanted at every level. The switch below adds extras only on an
            // exact level match, so any unlisted level gets just these eight.
            assets.Add("Audio/dialog_click");
            assets.Add("Audio/option_click");
            assets.Add("Audio/DoorOpen");
            assets.Add("Audio/code_input");
            assets.Add("Audio/CodeCorrect");
            assets.Add("Audio/CodeError");
            assets.Add("Audio/ui_click");
            assets.Add("Audio/ui_back");

            switch(level)
            {
                case "0":
                    assets.Add("Audio/BGM/Level_000_BGM_2");
                    assets.Add("Audio/Switch");
                    break;

                case "1":
                    assets.Add("Audio/Switch");
                    break;

                case "2":
                    assets.Add("Audio/WaterOn");
                    assets.Add("Audio/WaterOff");
                    break;

                case "3":
                    assets.Add("Audio/Book_Sell");
                    break;

                case "6W":
                    assets.Add("Audio/BGM/Level_06W_BGM_2");
                    break;
            }

            return assets;
        }

        /// <summary>
        /// Gets the preload character textures.
        /// </summary>
        /// <returns>The preload character textures.</returns>
        /// <param name="level">Level.</param>
        private static List<string> GetPreloadCharacterTextures(string level)
        {
            DialogDataType dialogDataType = Services.Get<DataManager>().GetDataType<DialogDataType>();
            GameData gameData = Services.Get<ClientData>().Game;

            // The list which avoids to repeat.
            List<string> assets = new List<string>();

            // Level "0" starts with a fixed set of eleven character images; the dialog loop below
            // skips any path already in the list.
            if(level == "0")
            {
                assets.Add("Dialog/CharacterImage/PhroditeNormal");
                assets.Add("Dialog/CharacterImage/PhroditeSmile");
                assets.Add("Dialog/CharacterImage/PhroditeDepress");
                assets.Add("Dialog/CharacterImage/PhroditeNothing");
                assets.Add("Dialog/CharacterImage/KlaterNothing");
                assets.Add("Dialog/CharacterImage/KlaterNormal");
                assets.Add("Dialog/CharacterImage/KlaterSmile");
                assets.Add("Dialog/CharacterImage/KlaterSneer");
                assets.Add("Dialog/CharacterImage/KlaterCoverSmile");
                assets.Add("Dialog/CharacterImage/KlaterCoverSerious");
                assets.Add("Dialog/CharacterImage/KlaterCoverNormal");
            }

            // Character image path.
            string characterPath = string.Empty;

            // Set character texutre.
            for (int i = 1; i <= dialogDataType.GetCount(); i++)
            {
                // Dialog keys "1" up to GetCount() are scanned, and dialogs already shown are
                // skipped, so only images still to be seen are preloaded.
                if (gameData.Data.ShowDialogs.Contains(i.ToString()))
                {
                    continue;
                }

                characterPath = dialogDataType.GetData(i.ToString()).CharacterImage;

                if (string.IsNullOrEmpty(characterPath))
                {
                    continue;
                }

                // The Contains check keeps each path in the list only once.
                if (!assets.Contains(characterPath))
                {
                    assets.Add(characterPath);
                }
            }

            return assets;
        }

        /// <summary>
        /// Gets the preload dialog background textures.
        /// </summary>
        /// <returns>The preload dialog background textures.</returns>
        /// <param name="level">Level.</param>
        private static List<string> GetPreloadDialogBackgroundTextures(string level)
        {
            // Runs the same scan as GetPreloadCharacterTextures, collecting each unseen dialog's
            // BackgroundImage once.
            DialogDataType dialogDataType = Services.Get<DataManager>().GetDataType<DialogDataType>();
            GameData gameData = Services.Get<ClientData>().Game;

            // The list which avoids to repeat.
            List<string> assets = new List<string>();

            // Background image path.
            string backgroundPath = string.Empty;

            // Set background texture.
            for (int i = 1; i <= dialogDataType.GetCount(); i++)
            {
                if (gameData.Data.ShowDialogs.Contains(i.ToString()))
                {
                    continue;
                }

                backgroundPath = dialogDataType.GetData(i.ToString()).BackgroundImage;

                if (string.IsNullOrEmpty(backgroundPath))
                {
                    continue;
                }

                if (!assets.Contains(backgroundPath))
                {
                    assets.Add(backgroundPath);
                }
            }

            return assets;
        }
    }
}
