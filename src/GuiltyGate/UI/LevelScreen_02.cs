/*
 * Runs a level screen with five water switch groups, two characters and a door. The constructor
 * finds every child object, wires the click handlers, then draws the switch groups and the door.
 * Clicking a group's visible button flips that group's switchOn and redraws all groups, but the
 * very first water button press only sends an OS event. The door is shown only while CodeClear is
 * true. The character and door handlers read and set the one CurrentLevelOption flag in game data,
 * so after clearing, only the first character clicked gets its choose dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using SybeVo;
using SybeVo.UI;
using SybeVo.Event;
using SybeVo.Utils;
using SybeVo.Audio;
using GuiltyGate.Data;

namespace GuiltyGate.UI
{
    public class LevelScreen_02 : LevelScreenBase
    {
        /// <summary>
        /// Dialog ids sent as the payload of EVENT_TRIGGER_DIALOG. The HINT ids are used before the
        /// code is cleared, the CHOOSE ids when a character is picked after clearing.
        /// </summary>
        private const string DIALOG_JIN_HINT = "63";
        private const string DIALOG_JIN_CHOOSE = "90";
        private const string DIALOG_PHRODITE_HINT = "64";
        private const string DIALOG_PHRODITE_CHOOSE = "69";
        private const string DIALOG_ALREADY_CHOOSE = "109";
        private const string DIALOG_TRIGGER_DRAMA = "110";
        private const string DIALOG_CHOOSE_CHARACTER = "201";

        /// <summary>
        /// One entry per switch group, index 0 to 4, matching the "_0" to "_4" suffixes of the
        /// child object names.
        /// </summary>
        private List<LevelData_02> m_buttons;
        private GameObject m_door;

        /// <summary>
        /// Set by whichever water button is pressed first. That press is used up by the intro OS
        /// event and flips no switch.
        /// </summary>
        private bool m_firstPressButton = false;

        /// <summary>
        /// Order matters: UpdateCodeClear reads m_door and UpdateLevelItem reads m_buttons, and
        /// FindLevelItem fills both.
        /// </summary>
        public LevelScreen_02() : base("UI/Level/LevelScreen_02")
        {
            SetCodeClearCallback(UpdateCodeClear);
            FindLevelItem();
            UpdateLevelItem();
            UpdateCodeClear();
        }

        // 拼圖 + 監聽按鈕事件
        private void FindLevelItem()
        {
            // 門
            m_door = GameObjectUtils.FindChild(Root, "DoorOpen");
            EventListener.Get(GameObjectUtils.FindChild(Root, "Phrodite")).onClick = OnPhroditeClicked;
            EventListener.Get(GameObjectUtils.FindChild(Root, "Jin")).onClick = OnJinClicked;
            EventListener.Get(m_door).onClick = OnDoorClicked;

            m_buttons = new List<LevelData_02>();
            LevelData_02 group = null;

            // Builds five groups; each LevelData_02 looks up its four objects by the loop index.
            for (int x = 0; x < 5; x++)
            {
                group = new LevelData_02(Root, x);
                m_buttons.Add(group);
                EventListener.Get(group.waterButtonOn).onClick = OnWaterButtonOnClicked;
                EventListener.Get(group.waterButtonOff).onClick = OnWaterButtonOffClicked;
                EventListener.Get(group.waterStorageOn).onClick = OnWaterStorageOnClicked;
                EventListener.Get(group.waterStorageOff).onClick = OnWaterStorageOffClicked;
            }
        }

        // 拼圖打開/關閉物件
        private void UpdateLevelItem()
        {
            // Each group shows either its On pair or its Off pair, never both. With switchOn
            // false, the start value, only the Off button and the Off storage are active.
            for (int x = 0; x < m_buttons.Count; x++)
            {
                m_buttons[x].waterButtonOn.SetActive(m_buttons[x].switchOn);
                m_buttons[x].waterButtonOff.SetActive(!m_buttons[x].switchOn);
                m_buttons[x].waterStorageOn.SetActive(m_buttons[x].switchOn);
                m_buttons[x].waterStorageOff.SetActive(!m_buttons[x].switchOn);
            }
        }

        private void UpdateCodeClear()
        {
            // The door object stays hidden until the code is cleared, so OnDoorClicked can only
            // fire after that.
            m_door.SetActive(CodeClear);
        }


        // 按下水按鈕只能開自己, 不能跨組開
        private void OnWaterButtonOnClicked(GameObject button)
        {
            if (!m_firstPressButton)
            {
                m_firstPressButton = true;
                Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "FirstWaterButton");
                return;
            }

            Services.Get<AudioManager>().PlaySfx("Audio/WaterOn");
            Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "WaterButtonOn");

            // The loop checks every group, but only the group that owns the clicked object
            // matches. Clicking group 2's button toggles only m_buttons[2].
            for (int x = 0; x < m_buttons.Count; x++)
            {
                if (m_buttons[x].waterButtonOn == button)
                {
                    // This toggles rather than sets. The On button is visible only while switchOn
                    // is true, so this click turns the group off.
                    m_buttons[x].switchOn = !m_buttons[x].switchOn;
                }
            }
            
            UpdateLevelItem();
        }

        // 按下水按鈕只能關自己, 不能跨組關
        private void OnWaterButtonOffClicked(GameObject button)
        {
            if (!m_firstPressButton)
            {
                m_firstPressButton = true;
                Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "FirstWaterButton");
                return;
            }

            Services.Get<AudioManager>().PlaySfx("Audio/WaterOff");
            Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "WaterButtonOff");

            // The Off button is visible only while switchOn is false, so this toggle turns the
            // clicked group on.
            for (int x = 0; x < m_buttons.Count; x++)
            {
                if (m_buttons[x].waterButtonOff == button)
                {
                    m_buttons[x].switchOn = !m_buttons[x].switchOn;
                }
            }
 
            UpdateLevelItem();
        }

        // 按下水箱, 沒作用
        private void OnWaterStorageOnClicked(GameObject button)
        {
            // Storage objects only trigger an OS event; they change no switch state.
            Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "WaterStorageOn");
        }
        private void OnWaterStorageOffClicked(GameObject button)
        {
            Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "WaterStorageOff");
        }

        // 按下角色
        private void OnJinClicked(GameObject button)
        {
            // Before clearing, this shows a hint. After clearing, the first character clicked
            // stores the choice in game data and gets its choose dialog. Any later click on either
            // character gets DIALOG_ALREADY_CHOOSE.
            if (!CodeClear)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_JIN_HINT);
            }
            else
            {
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
        /// <summary>
        /// Same flow as OnJinClicked with Phrodite's dialogs. Both handlers share one
        /// CurrentLevelOption flag, so picking one character blocks the other.
        /// </summary>
        private void OnPhroditeClicked(GameObject button)
        {
            if (!CodeClear)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_PHRODITE_HINT);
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

        // 按下門
        private void OnDoorClicked(GameObject button)
        {
            GameData gameData = Services.Get<ClientData>().Game;
            // With no character chosen yet, the door asks the player to choose one. Once a
            // character is chosen, it triggers the drama dialog.
            if (!gameData.Data.CurrentLevelOption)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_CHOOSE_CHARACTER);
            }
            else
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_TRIGGER_DRAMA);
            }
        }

        /// <summary>
        /// Holds the four objects of one water switch group and its on/off state. The state lives
        /// only in this instance and is not written to ClientData here.
        /// </summary>
        public class LevelData_02
        {
            public bool switchOn;
            public GameObject waterButtonOn;
            public GameObject waterButtonOff;
            public GameObject waterStorageOn;
            public GameObject waterStorageOff;

            /// <summary>
            /// The index is appended to each name; index 3, for example, finds "WaterButtonOn_3"
            /// and "WaterStorageOff_3".
            /// </summary>
            public LevelData_02(GameObject root, int index)
            {
                switchOn = false;
                waterButtonOn = GameObjectUtils.FindChild(root, "WaterButtonOn_" + index);
                waterButtonOff = GameObjectUtils.FindChild(root, "WaterButtonOff_" + index);
                waterStorageOn = GameObjectUtils.FindChild(root, "WaterStorageOn_" + index);
                waterStorageOff = GameObjectUtils.FindChild(root, "WaterStorageOff_" + index);
            }
        }
    }
}
