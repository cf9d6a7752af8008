/*
 * Runs a level screen where an IC card must be picked up before the flip tiles, the characters and
 * the door respond. Card state, the first-panel flag and Gram's talk count are loaded from and
 * written back to LevelData_04 in ClientData. Clicking a tile flips it between its English and
 * Number image by rotating and fading both. The first tile flip clears the first-panel flag, which
 * switches every character to its second hint. CodeBlock on the base stays true until the card is
 * picked up. Once CodeClear is true, tiles stop responding and characters only give the
 * already-chosen dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SybeVo;
using SybeVo.Utils;
using SybeVo.Audio;
using SybeVo.Event;
using SybeVo.UI;
using GuiltyGate.Data;

namespace GuiltyGate.UI
{
    public class LevelScreen_04 : LevelScreenBase
    {
        private const string DIALOG_TRIGGER_ID_CARD = "4";
        private const string DIALOG_JIN_HINT = "96";
        private const string DIALOG_JIN_HINT2 = "102";
        private const string DIALOG_PHRODITE_HINT = "94";
        private const string DIALOG_PHRODITE_HINT2 = "101";
        private const string DIALOG_IT_HINT = "100";
        private const string DIALOG_IT_HINT2 = "110";
        private const string DIALOG_GRAM_HINT = "98";
        private const string DIALOG_GRAM_HINT2 = "103";
        private const string DIALOG_GRAM_HINT3 = "105";
        private const string DIALOG_GRAM_HINT4 = "108";
        private const string DIALOG_ALREADY_CHOOSE = "210";
        private const string DIALOG_TRIGGER_DRAMA = "211";

        private GameObject m_door;

        private Image[] m_englishes;
        private Image[] m_numbers;
        private GameObject[] m_items;

        /// <summary>
        /// Loaded from saved data in SetupCard. It gates the door, the tiles and every character
        /// handler.
        /// </summary>
        private bool m_pickUpCard = false;

        /// <summary>
        /// True while no tile has been flipped yet. It is loaded in the constructor and saved as
        /// false on the first flip.
        /// </summary>
        private bool m_firstPanel = false;

        /// <summary>
        /// The face being shown rotates to m_startAngle, and the hidden face turns 180 degrees
        /// around Y to m_endAngle.
        /// </summary>
        private Vector3 m_startAngle = Vector3.zero;
        private Vector3 m_endAngle = new Vector3(0f, -180f, 0f);

        public LevelScreen_04() : base("UI/Level/LevelScreen_04")
        {
            m_firstPanel = Services.Get<ClientData>().Level_04.Data.firstPanel;

            SetCodeClearCallback(UpdateCodeClear);
            SetupDoor();
            SetupCard();
            SetupItems();
            SetupCharacters();
        }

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

        private void SetupCard()
        {
            m_pickUpCard = Services.Get<ClientData>().Level_04.Data.pickUpCard;
            // CodeBlock is kept as the inverse of m_pickUpCard, so it stays true until the card is
            // taken.
            CodeBlock = !m_pickUpCard;
            // With the card already taken, the flash is hidden and the card gets no handler.
            // Otherwise the flash pulses and the card becomes clickable.
            if (m_pickUpCard)
            {
                GameObjectUtils.FindChild(Root, "Flash").SetActive(false);
            }
            else
            {
                GameObjectUtils.GetChildComponent<Image>(Root, "Flash").DOFade(0f, 1f).SetLoops(-1, LoopType.Yoyo);
                EventListener.Get(GameObjectUtils.FindChild(Root, "IC Card")).onClick = OnICCardClick;
            }
        }

        private void SetupItems()
        {
            m_englishes = new Image[15];
            m_numbers = new Image[15];
            m_items = new GameObject[15];

            // Names are two-digit padded: x = 1 gives "English_01" and x = 15 gives "English_15".
            // The three arrays line up by index.
            for (int x = 1; x <= m_englishes.Length; x++)
            {
                m_englishes[x - 1] = GameObjectUtils.GetChildComponent<Image>(Root, "English_" + x.ToString().PadLeft(2, '0'));
            }

            for (int x = 1; x <= m_numbers.Length; x++)
            {
                m_numbers[x - 1] = GameObjectUtils.GetChildComponent<Image>(Root, "Number_" + x.ToString().PadLeft(2, '0'));
            }

            for (int x = 1; x <= m_items.Length; x++)
            {
                m_items[x - 1] = GameObjectUtils.FindChild(Root, "Item_" + x.ToString().PadLeft(2, '0'));
                EventListener.Get(m_items[x - 1]).onClick = OnItemClicked;
            }
        }

        private void SetupCharacters()
        {

            EventListener.Get(GameObjectUtils.FindChild(Root, "Phrodite")).onClick = OnPhroditeClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Jin")).onClick = OnJinClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Gram")).onClick = OnGramClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "IT")).onClick = OnITClicked;
        }

        private void OnDoorClicked(GameObject button)
        {
            // Without the card the door does nothing. The door is also visible only while
            // CodeClear is true.
            if (!m_pickUpCard) return;           
            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_TRIGGER_DRAMA);
        }

        private void OnICCardClick(GameObject button)
        {
            // Updates the local flag and CodeBlock right away, and persists the pick-up through
            // Level_04.
            m_pickUpCard = true;
            CodeBlock = !m_pickUpCard;
            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_TRIGGER_ID_CARD);
            Services.Get<ClientData>().Level_04.PickUpCard();
            GameObjectUtils.FindChild(Root, "Flash").SetActive(false);
        }

        private void OnItemClicked(GameObject button)
        {
            // Tiles ignore clicks before the card is picked up and after the code is cleared.
            if (!m_pickUpCard || CodeClear) return;
           
            for (int x = 0; x < m_items.Length; x++)
            {
                if (m_items[x] == button)
                {
                    // A tile's hidden face has alpha 0. Fades start from the current alpha, so
                    // while a flip is still running neither face is at 0 and the click does
                    // nothing.
                    if (m_englishes[x].color.a == 0f)
                    {
                        m_englishes[x].transform.DOLocalRotate(m_startAngle, 0.5f);
                        m_englishes[x].DOFade(1f, 0.4f);
                        m_numbers[x].transform.DOLocalRotate(m_endAngle, 0.5f);
                        m_numbers[x].DOFade(0f, 0.4f);
                    }
                    // The tweens above have not changed any alpha yet when this check runs, so the
                    // number face is still visible. Only one branch runs per click.
                    if (m_numbers[x].color.a == 0f)
                    {
                        m_englishes[x].transform.DOLocalRotate(m_endAngle, 0.5f);
                        m_englishes[x].DOFade(0f, 0.4f);
                        m_numbers[x].transform.DOLocalRotate(m_startAngle, 0.5f);
                        m_numbers[x].DOFade(1f, 0.4f);
                    }

                    // Only the first flip, ever, clears and saves the flag and sends the
                    // FirstPanel OS event.
                    if (m_firstPanel)
                    {
                        m_firstPanel = false;
                        Services.Get<ClientData>().Level_04.SetFirstPanel(m_firstPanel);
                        Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "FirstPanel");
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Without the card, character clicks do nothing; after clearing, they only give the
        /// already-chosen dialog. Before any tile flip the first hint is shown, after it the
        /// second.
        /// </summary>
        private void OnPhroditeClicked(GameObject button)
        {
            if (!m_pickUpCard) return;
            if (CodeClear)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_ALREADY_CHOOSE);
                return;
            }
            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", m_firstPanel ? DIALOG_PHRODITE_HINT : DIALOG_PHRODITE_HINT2);
        }
        private void OnJinClicked(GameObject button)
        {
            if (!m_pickUpCard) return;
            if (CodeClear)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_ALREADY_CHOOSE);
                return;
            }
            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", m_firstPanel ? DIALOG_JIN_HINT : DIALOG_JIN_HINT2);
        }
        private void OnITClicked(GameObject button)
        {
            if (!m_pickUpCard) return;
            if (CodeClear)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_ALREADY_CHOOSE);
                return;
            }
            Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", m_firstPanel ? DIALOG_IT_HINT : DIALOG_IT_HINT2);
        }
        private void OnGramClicked(GameObject button)
        {
            if (!m_pickUpCard) return;
            if (CodeClear)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_ALREADY_CHOOSE);
                return;
            }
            // Before the first flip, Gram gives his first hint and the count is left as it is.
            if (m_firstPanel)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_HINT);
            }
            else
            {
                LevelData_04 levelData = Services.Get<ClientData>().Level_04;

                // The count goes 0 to 1 with HINT2, then 1 to 2 with HINT3. From 2 on, Gram
                // repeats HINT4 and the count stays at 2.
                switch(levelData.Data.gramCount)
                {
                    case 0:
                        levelData.AddGramCount();
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_HINT2);
                        break;

                    case 1:
                        levelData.AddGramCount();
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_HINT3);
                        break;

                    default:
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_GRAM_HINT4);
                        break;
                }
            }
        }
    }
}
