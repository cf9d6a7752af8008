/*
 * Shared base for a level's background screen. It loads the level prefab, re-parents it under
 * UI/BackgroundScreen and gathers four direction views, of which SetDirection keeps only one
 * active. It tracks whether the level's code is cleared, read from saved data and later set by
 * OnCodeClear, and a code-block flag that changes what the code buttons do. Subclasses plug in
 * behaviour through four callback setters, called on code clear, on character enable, on
 * UpdateScreen and on blocked code clicks. It also collects character images for fading and starts
 * endless spins on door objects.
 */
using UnityEngine.UI;
using UnityEngine;
using SybeVo.UI;
using SybeVo.Utils;
using DG.Tweening.Core;
using System.Collections.Generic;
using SybeVo.Event;
using SybeVo;
using SybeVo.Audio;
using DG.Tweening;
using GuiltyGate.Data;

namespace GuiltyGate.UI
{
    /// <summary>
    /// Level screen base
    /// </summary>
    public class LevelScreenBase : ScreenBase
	{
        /// <summary>
        /// Parameterless hook type; each of the four hooks below holds one callback, and a later
        /// Set call replaces the earlier one.
        /// </summary>
        public delegate void EmptyCallback();

        /// <summary>
        /// One view object per direction, filled from the children E, W, S and N.
        /// </summary>
        private Dictionary<Direction, GameObject> m_maps;

        /// <summary>
        /// White at zero alpha, used as the start or end colour of character fades.
        /// </summary>
        private Color m_alphaColor = new Color(1, 1, 1, 0);
        /// <summary>
        /// Read once from saved game data at construction; after that only OnCodeClear changes it.
        /// </summary>
        private bool m_codeClear;

        private Direction m_direction;

        private List<GameObject> m_characters;
        /// <summary>
        /// While set, WrongCode clicks are ignored and code clicks run the code-block callback
        /// instead of opening code entry.
        /// </summary>
        private bool m_codeBlock;

        private EmptyCallback m_codeClearCallback;
        private EmptyCallback m_characterCallback;
        private EmptyCallback m_updateScreenCallback;
        private EmptyCallback m_codeBlockCallback;
        
		/// <summary>
		/// Constructor
		/// </summary>
		public LevelScreenBase(string levelName)
		{
            LoadScreen(levelName);
            m_codeClear = Services.Get<ClientData>().Game.Data.CurrentLevelClear;
            Root.transform.SetParent(GameObject.Find("UI/BackgroundScreen").transform);
            // InitMap must run first, because InitCharacter walks m_maps.
            InitMap();
            SetBaseButton();
            InitCharacter();
            SetDoorAnimation();
		}

        public Dictionary<Direction, GameObject> Maps
        {
            get
            {
                return m_maps;
            }
        }

        public bool CodeClear
        {
            get
            {
                return m_codeClear;
            }
        }

        public bool CodeBlock
        {
            get
            {
                return m_codeBlock;
            }
            set
            {
                m_codeBlock = value;
            }
        }

        private void InitMap()
        {
            m_maps = new Dictionary<Direction, GameObject>();
            // All four children are expected to exist, since InitCharacter and UpdateDirection use
            // every value without a null check.
            m_maps.Add(Direction.E, Root.FindChild("E"));
            m_maps.Add(Direction.W, Root.FindChild("W"));
            m_maps.Add(Direction.S, Root.FindChild("S"));
            m_maps.Add(Direction.N, Root.FindChild("N"));
        }

        private void SetBaseButton()
        {
            // WrongCode is required, while Code_N and Code_W are optional and share one handler.
            GameObject button = Root.FindChild("WrongCode");
            EventListener.Get(button).onClick = OnWrongCodeClicked;

            button = Root.FindChild("Code_N");
            if (button != null)
            {
                EventListener.Get(button).onClick = OnCodeClicked;
            }
            button = Root.FindChild("Code_W");
            if (button != null)
            {
                EventListener.Get(button).onClick = OnCodeClicked;
            }
        }

        private void InitCharacter()
        {
            m_characters = new List<GameObject>();
            
            foreach (KeyValuePair<Direction, GameObject> pair in m_maps)
            {
                // Characters are gathered from every direction view by these name fragments.
                m_characters.AddRange(pair.Value.FindChildContainName("Phrodite"));
                m_characters.AddRange(pair.Value.FindChildContainName("Jin"));
                m_characters.AddRange(pair.Value.FindChildContainName("IT"));
                m_characters.AddRange(pair.Value.FindChildContainName("Gram"));
            }
        }

        private void SetDoorAnimation()
        {
            List<GameObject> doorList = new List<GameObject>();
            GameObject door = Root.FindChild("BackwardRotate");
            if (door != null)
            {
                doorList.Add(door);
            }
            door = Root.FindChild("ForwardRotate_N");
            if (door != null)
            {
                doorList.Add(door);
            }
            door = Root.FindChild("ForwardRotate_W");
            if (door != null)
            {
                doorList.Add(door);
            }
            for (int i = 0; i < doorList.Count; i++)
            {
                // Each door found gets -360 degrees added on z over 5 s, with linear ease and
                // endless restarts, so it turns once every 5 seconds.
                doorList[i].transform.DOLocalRotate(new Vector3(0, 0, -360), 5, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            }
        }

        public void SetDirection(Direction direction)
        {
            m_direction = direction;
            UpdateDirection();
        }

        private void UpdateDirection()
        {
            foreach (KeyValuePair<Direction, GameObject> pair in m_maps)
            {
                // Every view except the chosen direction is hidden.
                pair.Value.SetActive(pair.Key == m_direction);
            }
        }

        public void OnCodeClear()
        {
            // The flag is set before the callback runs, so the callback already sees CodeClear as
            // true.
            m_codeClear = true;
            if (m_codeClearCallback != null)
            {
                m_codeClearCallback();
            }
        }

        public void SetCodeClearCallback(EmptyCallback callback)
        {
            m_codeClearCallback = callback;
        }

        public void SetCharacterCallback(EmptyCallback callback)
        {
            m_characterCallback = callback;
        }

        public void SetUpdateScreenCallback(EmptyCallback callback)
        {
            m_updateScreenCallback = callback;
        }

        public void SetCodeBlockCallback(EmptyCallback callback)
        {
            m_codeBlockCallback = callback;
        }

        public void SetCharacterEnable(bool enable)
        {
            // With no characters the method returns before the callback, so such a level never
            // runs the character callback, even when enabling.
            if(m_characters.Count == 0)
            {
                return;
            }
            Image image;
            for (int i = 0; i < m_characters.Count; i++)
            {
                image = m_characters[i].GetComponent<Image>();
                // An image not already at its target jumps to the start colour, transparent when
                // enabling and white when disabling, and fades to the other in 0.5 s; images
                // already at the target are left alone.
                if(enable && image.color != Color.white || !enable && image.color != m_alphaColor)
                {
                    image.color = enable ? m_alphaColor : Color.white;
                    image.DOFade(enable ? 1 : 0, 0.5f);
                }
            }

            // The character callback runs only on enable.
            if(m_characterCallback != null && enable)
            {
                m_characterCallback();
            }
        }

        public void UpdateScreen()
        {
            if(m_updateScreenCallback != null)
            {
                m_updateScreenCallback();
            }
        }

        private void OnWrongCodeClicked(GameObject button)
        {
            if(m_codeBlock)
            {
                return;
            }
            Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "WrongCode");
        }

        private void OnCodeClicked(GameObject button)
        {
            // Once the code is cleared the click does nothing; if it is blocked, only the block
            // callback runs.
            if(CodeClear)
            {
                return;
            }

            if(m_codeBlock)
            {
                if(m_codeBlockCallback != null)
                {
                    m_codeBlockCallback();
                }
                return;
            }

            Services.Get<EventManager>().SendEvent("EVENT_CODE_OPEN", null);
        }
    }
}
