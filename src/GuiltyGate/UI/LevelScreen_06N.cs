/*
 * Handles clicks in a room with a door, a doll, a macaroon, a menu, books and four characters,
 * turning each into an event on the EventManager service. Play runs in two phases keyed on the
 * game data. Before CurrentLevelClear, the objects give hints and items. After it, the menu, books
 * and macaroon ignore clicks, and the first character click picks a dialog and sets
 * CurrentLevelOption. The door reads that flag to switch from the choose-character dialog to the
 * drama dialog.
 */
using UnityEngine;
using SybeVo;
using SybeVo.Utils;
using SybeVo.Event;
using SybeVo.UI;
using GuiltyGate.Data;
namespace GuiltyGate.UI
{
    public class LevelScreen_06N : LevelScreenBase
    {
        /// <summary>
        /// Also serves as a once-only guard: the macaroon is taken only while this ID is absent
        /// from ShowDialogs.
        /// </summary>
        private const string DIALOG_TRIGGER_MACAROON = "59";

        private const string DIALOG_PHRODITE_HINT = "87";
        private const string DIALOG_PHRODITE_CHOOSE = "112";
        private const string DIALOG_JIN_HINT = "95";
        private const string DIALOG_JIN_HINT2 = "90";
        private const string DIALOG_JIN_CHOOSE = "145";
        private const string DIALOG_GRAM_HINT = "99";
        private const string DIALOG_GRAM_CHOOSE = "176";
        private const string DIALOG_IT_HINT = "104";
        private const string DIALOG_IT_CHOOSE = "206";

        private const string DIALOG_TRIGGER_DRAMA = "269";
        private const string DIALOG_CHOOSE_CHARACTER = "325";

        /// <summary>
        /// Kept in a field because UpdateCodeClear, the code-clear callback, toggles it; SetupDoor
        /// must assign it before that callback first runs.
        /// </summary>
        private GameObject m_door;

        #region Init
        public LevelScreen_06N() : base("UI/Level/LevelScreen_06N")
        {
            SetCodeClearCallback(UpdateCodeClear);

            SetupDoor();
            SetupDoll();
            SetupMacaroon();
            SetupMenu();
            SetupBooks();
            SetupCharacters();
        }

        private void SetupDoor()
        {
            m_door = GameObjectUtils.FindChild(Root, "DoorOpen");
            EventListener.Get(m_door).onClick = OnDoorClicked;

            // Shows or hides the door to match CodeClear as the screen is built.
            UpdateCodeClear();
        }

        private void SetupDoll()
        {
            EventListener.Get(GameObjectUtils.FindChild(Root, "Doll")).onClick = OnDollClicked;
        }

        private void SetupMacaroon()
        {
            GameObject macaroon = GameObjectUtils.FindChild(Root, "Macaroon");
            EventListener.Get(macaroon).onClick = OnMacaroonClicked;
            // Hidden at build time when the level data already records the macaroon.
            macaroon.SetActive(!Services.Get<ClientData>().Level_06N.Data.HasMacaroon);
        }

        private void SetupMenu()
        {
            EventListener.Get(GameObjectUtils.FindChild(Root, "Menu")).onClick = OnMenuClicked;
        }

        private void SetupBooks()
        {
            EventListener.Get(GameObjectUtils.FindChild(Root, "Bookcase")).onClick = OnBookClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Blue Book")).onClick = OnBookClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Orange Book")).onClick = OnBookClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Gray Book")).onClick = OnBookClicked;
        }

        private void SetupCharacters()
        {
            EventListener.Get(GameObjectUtils.FindChild(Root, "Phrodite")).onClick = OnCharacterClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Jin")).onClick = OnCharacterClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Gram")).onClick = OnCharacterClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "IT")).onClick = OnCharacterClicked;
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
            // Until a character has been chosen, the door only asks for a choice (325); after that
            // it starts dialog 269.
            if (!game.Data.CurrentLevelOption)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_CHOOSE_CHARACTER);
            }
            else
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_TRIGGER_DRAMA);
            }
        }

        private void OnDollClicked(GameObject button)
        {
            GameData game = Services.Get<ClientData>().Game;
            // Before dialog 53 appears, the doll opens the DollFront item; afterwards it sends
            // EVENT_SET_OS with Doll.
            if (!game.Data.ShowDialogs.Contains("53"))
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_ITEM", "DollFront");
            }
            else
            {
                Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "Doll");
            }
        }

        private void OnMacaroonClicked(GameObject button)
        {
            GameData game = Services.Get<ClientData>().Game;
            // Once the level is clear, the macaroon ignores clicks.
            if (game.Data.CurrentLevelClear)
            {
                return;
            }

            if (!game.Data.ShowDialogs.Contains(DIALOG_TRIGGER_MACAROON))
            {
                Services.Get<ClientData>().Level_06N.GetMacaroon();
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_TRIGGER_MACAROON);
            }

            // Hidden whether or not it was taken, so a click after dialog 59 has been shown just
            // removes it.
            button.SetActive(false);
        }

        private void OnMenuClicked(GameObject button)
        {
            GameData game = Services.Get<ClientData>().Game;
            if (game.Data.CurrentLevelClear)
            {
                return;
            }
            // The payload is the clicked GameObject itself rather than a string ID.
            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_LEVEL_ITEM_6N", button);
        }

        private void OnBookClicked(GameObject button)
        {
            GameData game = Services.Get<ClientData>().Game;
            if (game.Data.CurrentLevelClear)
            {
                return;
            }

            // Names must match the scene children exactly, spaces included. Bookcase sends an
            // EVENT_SET_OS, the three books send the level item event with their GameObject, and
            // any other name does nothing.
            switch (button.name)
            {
                case "Bookcase":
                    Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "Bookcase");
                    break;
                case "Blue Book":
                case "Orange Book":
                case "Gray Book":
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_LEVEL_ITEM_6N", button);
                    break;
            }
        }

        private void OnCharacterClicked(GameObject button)
        {
            GameData game = Services.Get<ClientData>().Game;
            if (!game.Data.CurrentLevelClear)
            {
                switch (button.name)
                {
                    case "Phrodite":
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_PHRODITE_HINT);
                        break;
                    case "Jin":
                        // Jin stays silent until dialog 55 has been shown; this return leaves the
                        // whole method, not just the switch.
                        if (!game.Data.ShowDialogs.Contains("55"))
                        {
                            return;
                        }
                        LevelData_06N level = Services.Get<ClientData>().Level_06N;
                        // Dialog 95 once the level data records the orange note, dialog 90 before.
                        if (level.Data.HasOrangeNote)
                        {
                            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_JIN_HINT);
                        }
                        else
                        {
                            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_JIN_HINT2);
                        }
                        break;
                    case "Gram":
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_HINT);
                        break;
                    case "IT":
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_IT_HINT);
                        break;
                }
            }
            else if (!game.Data.CurrentLevelOption)
            {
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
                // Set after the dialog event has been sent; the door handler reads this flag from
                // then on.
                game.SetCurrentLevelOption(true);
            }
        }
        #endregion
    }
}
