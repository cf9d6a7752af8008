/*
 * Runs a level screen with collectible coins, a vending machine, an empty box, six books, four
 * characters and a door. The constructor registers the code-clear and screen-update callbacks,
 * then sets up each part. Coins and books read LevelData_03 from ClientData, so collected coins
 * and exchanged books stay gone when the screen is built again. Several first-click flags turn the
 * first touch of an object into an OS event only. The vending machine flag and the bought-book
 * flag also pick which hint Jin and Phrodite give, and after clearing, the first character clicked
 * is stored as this level's choice.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SybeVo;
using SybeVo.UI;
using SybeVo.Utils;
using SybeVo.Audio;
using SybeVo.Event;
using GuiltyGate.Data;

namespace GuiltyGate.UI
{
    public class LevelScreen_03 : LevelScreenBase
    {
        /// <summary>
        /// Dialog ids sent with EVENT_TRIGGER_DIALOG. HINT2 variants replace the first hint once
        /// the related object has been used.
        /// </summary>
        private const string DIALOG_JIN_HINT = "111";
        private const string DIALOG_JIN_HINT2 = "113";
        private const string DIALOG_JIN_CHOOSE = "174";
        private const string DIALOG_PHRODITE_HINT = "116";
        private const string DIALOG_PHRODITE_HINT2 = "117";
        private const string DIALOG_PHRODITE_CHOOSE = "126";
        private const string DIALOG_IT_HINT = "118";
        private const string DIALOG_IT_CHOOSE = "199";
        private const string DIALOG_GRAM_HINT = "119";
        private const string DIALOG_GRAM_CHOOSE = "123";
        private const string DIALOG_ALREADY_CHOOSE = "214";
		private const string DIALOG_TRIGGER_DRAMA = "215";
        private const string DIALOG_CHOOSE_CHARACTER = "269";

        private GameObject m_door;

        /// <summary>
        /// Recomputed from saved data by UpdateBookState. True once any book is recorded, which
        /// switches Phrodite to her second hint.
        /// </summary>
        private bool m_alreadyBuyBook = false;
        /// <summary>
        /// These three start true on every construction and are not saved, so each new screen
        /// instance replays its intro OS events.
        /// </summary>
        private bool m_firstCoin = true;
        private bool m_firstVendingMachine = true;
        private bool m_firstTransparentBox = true;

        private GameObject[] m_books;

        public LevelScreen_03() : base("UI/Level/LevelScreen_03")
        {
            SetCodeClearCallback(UpdateCodeClear);
            // UpdateBookState reads m_books, so it can only run correctly after SetupBooks has
            // filled the array.
            SetUpdateScreenCallback(UpdateBookState);

            SetupDoor();
            SetupCoins();
            SetupFlash();
            SetupItems();
            SetupBooks();
        }

        // 這個部分僅為打開最終門, 沒其他連動功能->
        private void SetupDoor()
        {
            m_door = GameObjectUtils.FindChild(Root, "DoorOpen");
            EventListener.Get(m_door).onClick = OnDoorClicked;
            UpdateCodeClear();
        }
        private void UpdateCodeClear()
        {
            m_door.SetActive(CodeClear);
        }
        // <-這個部分僅為打開最終門, 沒其他連動功能


        // 設定硬幣事件
        private void SetupCoins()
        {
            LevelData_03 levelData = Services.Get<ClientData>().Level_03;

            List<GameObject> coin = new List<GameObject>();
            string coinName = string.Empty;
            // Coins are named Coin_1 to Coin_6. A name already in saved data means the coin was
            // taken, so its parent object is destroyed at setup.
            for (int x = 1; x <= 6; x++)
            {
                coinName = "Coin_" + x;
                if (levelData.Data.coins.Contains(coinName))
                {
                    Object.Destroy(GameObjectUtils.FindChild(Root, coinName).transform.parent.gameObject);
                }
                else
                {
                    coin.Add(GameObjectUtils.FindChild(Root, coinName));
                }
            }

            // Only coins not yet collected get a click handler.
            for (int x = 0; x < coin.Count; x++)
            {
                EventListener.Get(coin[x]).onClick = OnCoinClicked;
            }
        }



        // 閃爍功能, 想閃什麼就加
        private void SetupFlash()
        {
            string path;
            for (int x = 1; x <= 7; x++)
            {
                path = "Flash_" + x;
                // Each Flash_1 to Flash_7 image fades its alpha to 0 over one second and back. The
                // -1 loop count with Yoyo repeats this forever.
                GameObjectUtils.GetChildComponent<UnityEngine.UI.Image>(Root, path).DOFade(0f, 1f).SetLoops(-1, LoopType.Yoyo);
            }
        }


        
		// 瓶子 + 販賣機 + 角色
        private void SetupItems()
        {
            EventListener.Get(GameObjectUtils.FindChild(Root, "EmptyBox")).onClick = OnEmptyBoxClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "VendingMachine")).onClick = OnVendingMachineClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Jin")).onClick = OnJinClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Phrodite")).onClick = OnPhroditeClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "IT")).onClick = OnITClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Gram")).onClick = OnGramClicked;
        }

        // 以下為角色的書
        private void SetupBooks()
        {
            m_books = new GameObject[6];
            for (int x = 0; x < m_books.Length; x++)
            {
                // Child names are 1-based while the array is 0-based: Book_1 is stored at index 0.
                m_books[x] = GameObjectUtils.FindChild(Root, "Book_" + (x + 1));
            }
            UpdateBookState();
        }

        // 這個是為了顯示角色的書有被交換之後"就要消失"的部分
        public void UpdateBookState()
        {
            LevelData_03 levelData = Services.Get<ClientData>().Level_03;
            for (int x = 0; x < m_books.Length; x++)
            {
                // ContainBook gets the 0-based index, so Book_1 is checked as 0. A book present in
                // the saved data is hidden.
                m_books[x].SetActive(!levelData.ContainBook(x));
            }
            // Any saved book counts, whichever of the six it is.
            m_alreadyBuyBook = levelData.Data.books.Count > 0;
        }
        // <-以上為角色的書


        private void OnDoorClicked(GameObject button)
        {
            GameData gameData = Services.Get<ClientData>().Game;
            if (!gameData.Data.CurrentLevelOption)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_CHOOSE_CHARACTER);
            }
            else
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_TRIGGER_DRAMA);
            }
        }


        // 按下硬幣
        private void OnCoinClicked(GameObject button)
        {
            LevelData_03 levelData = Services.Get<ClientData>().Level_03;
            // The intro shows only while nothing has been collected. That click returns before
            // AddCoin, so the coin stays on screen.
            if (levelData.Data.coins.Count == 0 && m_firstCoin)
            {
                m_firstCoin = false;
                Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "FirstCoin");
                return;
            }

            // Saves the clicked object's name, such as "Coin_4", which is the same form SetupCoins
            // checks on the next build.
            levelData.AddCoin(button.name);
            // Destroys the parent, so the coin's container disappears along with it.
            Object.Destroy(button.transform.parent.gameObject);
        }

        // 按下空的瓶子
        private void OnEmptyBoxClicked(GameObject button)
        {
            // The first click only plays the OS event; later clicks open the transparent box flow
            // with a null payload.
            if (m_firstTransparentBox)
            {
                m_firstTransparentBox = false;
                Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "EmptyBox");
                return;
            }
            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_TRANSPARENT_BOX", null);            
        }

        // 按下資動販賣機
        private void OnVendingMachineClicked(GameObject button)
        {
            // The first click is used up by the intro. It also switches Jin's hint, because
            // OnJinClicked reads this flag.
            if (m_firstVendingMachine)
            {
                m_firstVendingMachine = false;
                Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "VendingMachine");
                return;
            }
            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_VENDING_MACHINE", null);
        }


        private void OnJinClicked(GameObject button)
        {
            // Before clearing, Jin gives DIALOG_JIN_HINT until the vending machine has been
            // clicked in this instance, and DIALOG_JIN_HINT2 after that.
            if (!CodeClear)
            {
                if (m_firstVendingMachine)
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_JIN_HINT);
                }
                else
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_JIN_HINT2);
                }
            }
            else
            {
                // After clearing, the first character clicked records the choice in game data and
                // gets its choose dialog. All four characters share this flag, so any later click
                // gets DIALOG_ALREADY_CHOOSE.
                GameData gameData = Services.Get<ClientData>().Game;
                if (!gameData.Data.CurrentLevelOption)
                {
                    gameData.SetCurrentLevelOption(true);
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_JIN_CHOOSE);
                }
                else
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_ALREADY_CHOOSE);
                }
            }
        }
        private void OnPhroditeClicked(GameObject button)
        {
            if (!CodeClear)
            {
                // The hint depends on saved books through m_alreadyBuyBook, not on this session's
                // clicks.
                if (!m_alreadyBuyBook)
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_PHRODITE_HINT);
                }
                else
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_PHRODITE_HINT2);
                }
            }
            else
            {
                GameData gameData = Services.Get<ClientData>().Game;
                if (!gameData.Data.CurrentLevelOption)
                {
                    gameData.SetCurrentLevelOption(true);
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_PHRODITE_CHOOSE);
                }
                else
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_ALREADY_CHOOSE);
                }
            }
        }
        /// <summary>
        /// IT and Gram follow the same clear-and-choose flow as Jin, with a single hint each.
        /// </summary>
        private void OnITClicked(GameObject button)
        {
            if (!CodeClear)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_IT_HINT);
            }
            else
            {
                GameData gameData = Services.Get<ClientData>().Game;
                if (!gameData.Data.CurrentLevelOption)
                {
                    gameData.SetCurrentLevelOption(true);
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_IT_CHOOSE);
                }
                else
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_ALREADY_CHOOSE);
                }
            }
        }
        private void OnGramClicked(GameObject button)
        {
            if (!CodeClear)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_HINT);
            }
            else
            {
                GameData gameData = Services.Get<ClientData>().Game;
                if (!gameData.Data.CurrentLevelOption)
                {
                    gameData.SetCurrentLevelOption(true);
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_CHOOSE);
                }
                else
                {
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_ALREADY_CHOOSE);
                }
            }
        }
    }
}
