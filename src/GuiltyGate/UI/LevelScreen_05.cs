/*
 * Drives one level room. It wires clicks on two exit doors, a key, a computer, a locked painting
 * and four characters, and turns each click into a dialog, item, OS or lock-painting event on the
 * EventManager service. Which event fires depends on three things: the base class's CodeClear
 * flag, which dialog IDs already appear in the game data's ShowDialogs list, and whether the key
 * is held. Every setup step finds its objects by child name under Root, so a renamed child
 * silently loses its handler.
 */
using UnityEngine;
using DG.Tweening;
using SybeVo;
using SybeVo.Utils;
using SybeVo.Event;
using SybeVo.UI;
using GuiltyGate.Data;
namespace GuiltyGate.UI
{
    public class LevelScreen_05 : LevelScreenBase
    {
        private const string DIALOG_CHECK_NOTEBOOK = "145";
        private const string DIALOG_TRIGGER_NOTEBOOK = "55";
        private const string DIALOG_NO_KEY = "56";

        /// <summary>
        /// Each character has a first hint and a later one, and OnCharacterClicked picks the later
        /// ID once m_key is true; Gram also has a third for repeat clicks.
        /// </summary>
        private const string DIALOG_JIN_HINT = "59";
        private const string DIALOG_JIN_HINT2 = "68";
        private const string DIALOG_PHRODITE_HINT = "57";
        private const string DIALOG_PHRODITE_HINT2 = "65";
        private const string DIALOG_IT_HINT = "63";
        private const string DIALOG_IT_HINT2 = "75";
        private const string DIALOG_GRAM_HINT = "61";
        private const string DIALOG_GRAM_HINT2 = "70";
        private const string DIALOG_GRAM_HINT3 = "73";
        private const string DIALOG_CHOOSE_DOOR_N = "317";
        private const string DIALOG_CHOOSE_DOOR_W = "319";

        private GameObject[] m_doors;
        /// <summary>
        /// Copied from the level data's hasKey at setup and set locally on pickup; the painting and
        /// character handlers read this field, not the level data.
        /// </summary>
        private bool m_key;
        /// <summary>
        /// Lives only in this instance, starts at 0 and only ever rises to 1, so with the key held
        /// Gram's first click gives dialog 70 and every later click dialog 73.
        /// </summary>
        private int m_gramCount;

        private GameData m_gameData;

        #region Init
        public LevelScreen_05() : base("UI/Level/LevelScreen_05")
        {
            m_gameData = Services.Get<ClientData>().Game;
            // The code block stays set until dialog 53 appears in ShowDialogs;
            // UpdatePaintingState, registered below as the update-screen callback, repeats this
            // same check.
            CodeBlock = !m_gameData.Data.ShowDialogs.Contains("53");

            SetCodeClearCallback(UpdateCodeClear);
            SetCodeBlockCallback(CodeBlockCallback);
            SetUpdateScreenCallback(UpdatePaintingState);

            // SetupDoor must run before UpdateCodeClear is ever called, because that callback
            // indexes m_doors, which is null until SetupDoor fills it.
            SetupDoor();
            SetupKey();
            SetupComputer();
            SetupPainting();
            SetupCharacters();
        }

        private void SetupDoor()
        {
            m_doors = new GameObject[2];
            m_doors[0] = GameObjectUtils.FindChild(Root, "DoorOpen_N");
            m_doors[1] = GameObjectUtils.FindChild(Root, "DoorOpen_W");
            for (int i = 0; i < m_doors.Length; i++)
            {
                EventListener.Get(m_doors[i]).onClick = OnDoorClicked;
            }

            // Called after the array is filled so both doors start shown or hidden to match the
            // current CodeClear value.
            UpdateCodeClear();
        }

        private void UpdateCodeClear()
        {
            for (int i = 0; i < m_doors.Length; i++)
            {
                m_doors[i].SetActive(CodeClear);
            }
        }

        private void SetupKey()
        {
            m_key = Services.Get<ClientData>().Level_05.Data.hasKey;
            if (!m_key)
            {
                // While the key is missing, the Flash image fades its alpha to 0 over 1 second and
                // back again, looping without end (-1 loops, yoyo).
                GameObjectUtils.GetChildComponent<UnityEngine.UI.Image>(Root, "Flash").DOFade(0, 1f).SetLoops(-1, LoopType.Yoyo);
                // The click listener is attached only when hasKey was false when this screen was
                // built.
                EventListener.Get(GameObjectUtils.FindChild(Root, "Key")).onClick = OnKeyClicked;
            }
            GameObjectUtils.FindChild(Root, "Key").SetActive(!m_key);
        }

        private void SetupComputer()
        {
            EventListener.Get(GameObjectUtils.FindChild(Root, "Computer")).onClick = OnComputerClicked;
        }

        private void SetupPainting()
        {
            EventListener.Get(GameObjectUtils.FindChild(Root, "Painting_Lock")).onClick = OnPaintingLockClicked;
            UpdatePaintingState();
        }

        private void UpdatePaintingState()
        {
            LevelData_05 level = Services.Get<ClientData>().Level_05;
            // The lock is hidden only when curUnlock is exactly 6; any other value leaves the
            // object in whatever state it already has.
            if (level.Data.curUnlock == 6)
            {
                GameObjectUtils.FindChild(Root, "Painting_Lock").SetActive(false);
            }
            CodeBlock = !m_gameData.Data.ShowDialogs.Contains("53");
        }

        private void SetupCharacters()
        {
            EventListener.Get(GameObjectUtils.FindChild(Root, "Phrodite")).onClick = OnCharacterClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Jin")).onClick = OnCharacterClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Gram")).onClick = OnCharacterClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "IT")).onClick = OnCharacterClicked;
        }
        #endregion

        #region Event Callbacks
        private void OnDoorClicked(GameObject button)
        {
            // Once the code is cleared, both doors send dialog 145 until dialog 146 has been
            // shown, and only after that does a door offer its choice.
            if (CodeClear && !m_gameData.Data.ShowDialogs.Contains("146"))
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_CHECK_NOTEBOOK);
            }
            else
            {
                // Ordinal, case-sensitive match on a capital N: DoorOpen_N contains one, while
                // DoorOpen_W has only a lowercase n and falls to the W dialog.
                if (button.name.Contains("N"))
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_CHOOSE_DOOR_N);
                }
                else
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_CHOOSE_DOOR_W);
                }
            }
        }

        private void OnKeyClicked(GameObject button)
        {
            m_key = true;
            // Stored through the level data as well as in the local flag that this screen's
            // handlers read.
            Services.Get<ClientData>().Level_05.SetHasKey();

            GameObjectUtils.FindChild(Root, "Key").SetActive(false);
        }

        private void OnComputerClicked(GameObject button)
        {
            // Once dialog 146 has been shown, the computer ignores clicks.
            if (m_gameData.Data.ShowDialogs.Contains("146"))
            {
                return;
            }

            if (!CodeClear)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_TRIGGER_NOTEBOOK);
            }
            else
            {
                // With the code cleared, the item opened depends on dialog 143: ComputerP1 after
                // it has been shown, ComputerLogin before.
                if (m_gameData.Data.ShowDialogs.Contains("143"))
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_ITEM", "ComputerP1");
                }
                else
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_ITEM", "ComputerLogin");
                }
            }
        }

        private void OnPaintingLockClicked(GameObject button)
        {
            // The painting lock ignores clicks until dialog 35 has been shown.
            if (!m_gameData.Data.ShowDialogs.Contains("35"))
            {
                return;
            }

            // Holding the key sends the lock-painting event with a null payload; without the key,
            // dialog 56 is sent instead.
            if (m_key)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_LOCK_PAINTING", null);
            }
            else
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_NO_KEY);
            }
        }

        private void OnCharacterClicked(GameObject button)
        {
            // Characters respond only in the window after dialog 35 has been shown and before
            // dialog 206 has been.
            if (!m_gameData.Data.ShowDialogs.Contains("35")) return;
            if (m_gameData.Data.ShowDialogs.Contains("206")) return;

            if (CodeClear && !m_gameData.Data.ShowDialogs.Contains("146"))
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_CHECK_NOTEBOOK);
            }
            else
            {
                if (button.name == "Phrodite")
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", m_key ? DIALOG_PHRODITE_HINT2 : DIALOG_PHRODITE_HINT);
                }
                else if (button.name == "Jin")
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", m_key ? DIALOG_JIN_HINT2 : DIALOG_JIN_HINT);
                }
                else if (button.name == "Gram")
                {
                    if (!m_key)
                    {
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_HINT);
                    }
                    else
                    {
                        if (m_gramCount == 0)
                        {
                            m_gramCount++;
                            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_HINT2);
                        }
                        else
                        {
                            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_HINT3);
                        }
                    }
                }
                else if (button.name == "IT")
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", m_key ? DIALOG_IT_HINT2 : DIALOG_IT_HINT);
                }
            }
        }

        #endregion

        #region Helper Methods
        private void CodeBlockCallback()
        {
            // Registered as the code-block callback in the constructor; it only forwards the
            // CodeBlock name through EVENT_SET_OS.
            Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "CodeBlock");
        }
        #endregion
    }
}
