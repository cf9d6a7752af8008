/*
 * Handles clicks in a room with a door, a dead man, a piano, a locked notation and four
 * characters. Character, piano and notation-lock clicks wait for dialog 28 in ShowDialogs; the
 * dead man hands out the 6W ID Card item only before that dialog. SetupNotation wires both the
 * lock and unlock objects, and the update-screen callback re-reads NotationUnlock to swap them and
 * set CodeBlock. Once CodeClear is set, character clicks switch from hints to a single choice
 * stored in CurrentLevelOption, which the door uses to pick its dialog.
 */
using UnityEngine;
using SybeVo;
using SybeVo.Utils;
using SybeVo.Event;
using SybeVo.UI;
using GuiltyGate.Data;
namespace GuiltyGate.UI
{
    public class LevelScreen_06W : LevelScreenBase
    {
        private const string DIALOG_PHRODITE_HINT = "95";
        private const string DIALOG_PHRODITE_CHOOSE = "116";
        private const string DIALOG_JIN_HINT = "99";
        private const string DIALOG_JIN_CHOOSE = "155";
        private const string DIALOG_GRAM_HINT = "102";
        private const string DIALOG_GRAM_HINT2 = "103";
        private const string DIALOG_GRAM_HINT3 = "107";
        private const string DIALOG_GRAM_CHOOSE = "179";
        private const string DIALOG_IT_HINT = "111";
        private const string DIALOG_IT_CHOOSE = "209";

        private const string DIALOG_TRIGGER_DOOR = "231";
        private const string DIALOG_TRIGGER_DRAMA = "261";
        private const string DIALOG_CHOOSE_CHARACTER = "317";

        private GameObject m_door;

        #region Init
        public LevelScreen_06W() : base("UI/Level/LevelScreen_06W")
        {
            // Both callbacks are handed to the base class; the update-screen one re-reads the
            // notation state each time it is invoked.
            SetCodeClearCallback(UpdateCodeClear);
            SetUpdateScreenCallback(UpdateScreenCallback);

            SetupDoor();
            SetupDeadMan();
            SetupCharacters();
            SetupPiano();
            SetupNotation();
        }

        private void UpdateScreenCallback()
        {
            bool open = Services.Get<ClientData>().Level_06W.Data.NotationUnlock;
            // CodeBlock stays set until the notation is unlocked, and exactly one of Notation_Lock
            // and Notation_Unlock is left active.
            CodeBlock = !open;
            GameObject lockObj = GameObjectUtils.FindChild(Root, "Notation_Lock");
            lockObj.SetActive(!open);
            // Plain assignment replaces any earlier handler, so repeated updates do not stack
            // listeners.
            EventListener.Get(lockObj).onClick = OnNotationLockClicked;
            lockObj = GameObjectUtils.FindChild(Root, "Notation_Unlock");
            lockObj.SetActive(open);
        }

        private void SetupDoor()
        {
            m_door = GameObjectUtils.FindChild(Root, "DoorOpen");
            EventListener.Get(m_door).onClick = OnDoorClicked;

            // Called after m_door is assigned, since UpdateCodeClear dereferences it.
            UpdateCodeClear();
        }

        private void SetupDeadMan()
        {
            EventListener.Get(GameObjectUtils.FindChild(Root, "DeadMan")).onClick = OnDeadManClicked;
        }

        private void SetupCharacters()
        {
            EventListener.Get(GameObjectUtils.FindChild(Root, "Phrodite")).onClick = OnCharacterClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Jin")).onClick = OnCharacterClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Gram")).onClick = OnCharacterClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "IT")).onClick = OnCharacterClicked;
        }

        private void SetupPiano()
        {
            EventListener.Get(GameObjectUtils.FindChild(Root, "Piano")).onClick = OnPianoClicked;
        }

        private void SetupNotation()
        {
            LevelData_06W level = Services.Get<ClientData>().Level_06W;

            GameObject lockObj = GameObjectUtils.FindChild(Root, "Notation_Lock");
            lockObj.SetActive(!level.Data.NotationUnlock);
            EventListener.Get(lockObj).onClick = OnNotationLockClicked;

            lockObj = GameObjectUtils.FindChild(Root, "Notation_Unlock");
            lockObj.SetActive(level.Data.NotationUnlock);
            EventListener.Get(lockObj).onClick = OnNotationUnlockClicked;
        }

        private void UpdateCodeClear()
        {
            m_door.SetActive(CodeClear);
        }
        #endregion

        #region Event Callbacks
        private void OnDoorClicked(GameObject button)
        {
            GameData game = Services.Get<ClientData>().Game;
            // Three steps: before a character is chosen, dialog 317; after the choice, dialog 231
            // while it is still absent from ShowDialogs, and 261 once it is present.
            if (!game.Data.CurrentLevelOption)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_CHOOSE_CHARACTER);
            }
            else if (game.Data.ShowDialogs.Contains(DIALOG_TRIGGER_DOOR))
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_TRIGGER_DRAMA);
            }
            else
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_TRIGGER_DOOR);
            }
        }

        private void OnDeadManClicked(GameObject button)
        {
            // The ID card can only be obtained before dialog 28 has been shown; after that the
            // body ignores clicks.
            if (Services.Get<ClientData>().Game.Data.ShowDialogs.Contains("28"))
            {
                return;
            }

            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_ITEM", "6W ID Card");
        }

        private void OnCharacterClicked(GameObject button)
        {
            if (!Services.Get<ClientData>().Game.Data.ShowDialogs.Contains("28"))
            {
                return;
            }

            // Until CodeClear is set, the characters give hints; after it, they make the one-time
            // choice.
            if (!CodeClear)
            {
                switch (button.name)
                {
                    case "Phrodite":
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_PHRODITE_HINT);
                        break;
                    case "Jin":
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_JIN_HINT);
                        break;
                    case "Gram":
                        LevelData_06W.Level_06W data = Services.Get<ClientData>().Level_06W.Data;
                        // Gram's hint tracks notation progress: 102 while FirstNotation is false,
                        // 103 while it is true but NotationUnlock is false, and 107 once the
                        // notation is unlocked.
                        if (!data.FirstNotation)
                        {
                            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_HINT);
                        }
                        else if (!data.NotationUnlock)
                        {
                            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_HINT2);
                        }
                        else
                        {
                            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_HINT3);
                        }
                        break;
                    case "IT":
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_IT_HINT);
                        break;
                }
            }
            else
            {
                GameData game = Services.Get<ClientData>().Game;
                // The choice is one-time: the option is set before the dialog event is sent, and
                // every later click returns here.
                if (game.Data.CurrentLevelOption)
                {
                    return;
                }
                game.SetCurrentLevelOption(true);
                switch (button.name)
                {
                    case "Phrodite":
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_PHRODITE_CHOOSE);
                        break;
                    case "Jin":
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_JIN_CHOOSE);
                        break;
                    case "Gram":
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_CHOOSE);
                        break;
                    case "IT":
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_IT_CHOOSE);
                        break;
                }
            }
        }

        private void OnPianoClicked(GameObject button)
        {
            if (!Services.Get<ClientData>().Game.Data.ShowDialogs.Contains("28"))
            {
                return;
            }

            LevelData_06W level = Services.Get<ClientData>().Level_06W;

            // The first piano click sends the FirstPiano OS event and calls SetFirstPiano; later
            // clicks send EVENT_TRIGGER_PIANO.
            if (!level.Data.FirstPiano)
            {
                Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "FirstPiano");
                level.SetFirstPiano();
            }
            else
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_PIANO", null);
            }
        }

        private void OnNotationLockClicked(GameObject button)
        {
            if (!Services.Get<ClientData>().Game.Data.ShowDialogs.Contains("28"))
            {
                return;
            }

            LevelData_06W level = Services.Get<ClientData>().Level_06W;

            // Same first-time pattern as the piano, using FirstNotation and
            // EVENT_TRIGGER_NOTATION.
            if (!level.Data.FirstNotation)
            {
                Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "FirstNotation");
                level.SetFirstNotation();
            }
            else
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_NOTATION", null);
            }
        }

        private void OnNotationUnlockClicked(GameObject button)
        {
            // Opens the notation directly, with no dialog-28 or first-time check.
            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_NOTATION", null);
        }
        #endregion
    }
}
