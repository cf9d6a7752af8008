/*
 * Keeps one looping background track and plays sound effects through two AudioSources placed on a
 * GameObject made in the constructor. Every clip comes from ResourceManager.CheckOut. PlayBGM
 * holds a counted reference until StopBGM checks it in. PreloadSfx takes one counted reference per
 * path, which PlaySfxOnce gives back. PlaySfx only borrows a clip without counting it.
 */
using System.Collections.Generic;
using SybeVo.Resource;
using UnityEngine;

namespace SybeVo.Audio
{
    /// <summary>
    /// Plays one looping BGM and any number of sound effects. Clips come through the
    /// ResourceManager: the BGM and preloaded effects are checked out while they are held.
    /// </summary>
    public class AudioManager
    {
        private static readonly string[] LEVEL_BGM =
        {
            "Audio/BGM/Level_BGM_1",
            "Audio/BGM/Level_BGM_2",
            "Audio/BGM/Level_BGM_3"
        };

        private AudioSource m_bgmSource;
        private AudioSource m_sfxSource;
        private string m_bgmPath;
        /// <summary>
        /// Paths that hold a preload reference; checking this list first keeps a repeated
        /// PreloadSfx from counting the same path twice.
        /// </summary>
        private List<string> m_preloadedSfx = new List<string>();

        public AudioManager()
        {
            GameObject root = new GameObject("AudioManager");
            m_bgmSource = root.AddComponent<AudioSource>();
            m_sfxSource = root.AddComponent<AudioSource>();
        }

        /// <summary>Plays the clip, looping, in place of another; the one already playing goes on.</summary>
        public void PlayBGM(string path, float volume)
        {
            if (path == m_bgmPath && m_bgmSource.isPlaying)
            {
                return;
            }
            // The new clip is checked out before StopBGM checks the old one in, so replaying a
            // stopped track of the same path moves its count up and back down instead of through
            // zero, where the clip would be unloaded. A missing clip still becomes m_bgmPath; its
            // later CheckIn finds no cache entry and does nothing.
            AudioClip clip = Services.Get<ResourceManager>().CheckOut<AudioClip>(path, true);
            StopBGM();
            m_bgmPath = path;
            m_bgmSource.clip = clip;
            m_bgmSource.loop = true;
            m_bgmSource.volume = volume;
            m_bgmSource.Play();
        }

        public void StopBGM()
        {
            m_bgmSource.Stop();
            // Cleared after the check-in, so a second StopBGM releases nothing more.
            if (m_bgmPath != null)
            {
                Services.Get<ResourceManager>().CheckIn(m_bgmPath);
                m_bgmPath = null;
            }
        }

        public void PlayRandomBGM()
        {
            // The int overload of Random.Range leaves out its upper bound, so the index is 0, 1 or
            // 2, and each track plays at full volume.
            PlayBGM(LEVEL_BGM[Random.Range(0, LEVEL_BGM.Length)], 1.0f);
        }

        public void PlaySfx(string path)
        {
            // Uncounted: a clip already cached by a preload or another holder is reused, while an
            // uncached one is loaded for this call only and not kept; a missing clip plays
            // nothing.
            AudioClip clip = Services.Get<ResourceManager>().CheckOut<AudioClip>(path, false);
            if (clip != null)
            {
                m_sfxSource.PlayOneShot(clip);
            }
        }

        public void PreloadSfx(string path)
        {
            if (!m_preloadedSfx.Contains(path))
            {
                Services.Get<ResourceManager>().CheckOut<AudioClip>(path, true);
                m_preloadedSfx.Add(path);
            }
        }

        public void PlaySfxOnce(string path)
        {
            PlaySfx(path);
            // List.Remove returns false for a path that was never preloaded, so only a preload's
            // reference is given back, and only after the play has been started.
            if (m_preloadedSfx.Remove(path))
            {
                Services.Get<ResourceManager>().CheckIn(path);
            }
        }
    }
}
