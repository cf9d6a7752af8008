/*
 * First level: adds a light switch on top of LevelScreenBase. Objects whose names contain "On" or
 * "Off" in any view are shown according to m_switchOn, and "Door" objects stay hidden until the
 * code is cleared. UpdateSwitch runs again on each toggle, on code clear and whenever characters
 * are enabled. Clicks on those objects are routed by name to code entry, a dialog or EVENT_SET_OS.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SybeVo.Utils;
using SybeVo.UI;
using SybeVo.Event;
using SybeVo.Audio;
using SybeVo;

namespace GuiltyGate.UI
{
    /// <summary>
    /// Level screen 01
    /// </summary>
    public class LevelScreen_01 : LevelScreenBase
    {
        /// <summary>
        /// Dialog keys sent with EVENT_TRIGGER_DIALOG; which of the first two is sent depends on
        /// m_isCheck.
        /// </summary>
        private const string DIALOG_PHRODITE_UNCHECK = "48";
        private const string DIALOG_PHRODITE_CHECK = "51";
        private const string DIALOG_TRIGGER_DRAMA = "84";

        /// <summary>
        /// Filled by name substring across all views: "On" objects are visible while the switch is
        /// on and "Off" objects while it is off.
        /// </summary>
        private List<GameObject> m_itemOn;
        private List<GameObject> m_itemOff;

        private bool m_switchOn;
        /// <summary>
        /// Makes the first TrueSwitch click only send the FirstSwitch message, without toggling.
        /// </summary>
        private bool m_firstSwitch;
        /// <summary>
        /// Counts clicks that turn the switch off after the first click; only the first of these
        /// sends FirstSwitchOff.
        /// </summary>
        private int m_switchCount;

        /// <summary>
        /// Set once any other object has been inspected, which changes the Phrodite dialog that is
        /// sent.
        /// </summary>
        private bool m_isCheck;

        public LevelScreen_01() : base("UI/Level/LevelScreen_01")
        {
            // The same refresh serves both hooks, so doors appear once the code is cleared and the
            // switch visibility is applied again after characters fade in.
            SetCodeClearCallback(UpdateSwitch);
            SetCharacterCallback(UpdateSwitch);
            FindLevelItem();
            SetSwitch(true);
        }

        private void FindLevelItem()
        {
            m_itemOn = new List<GameObject>();
            m_itemOff = new List<GameObject>();

            EventListener.Get(Root.FindChild("TrueSwitch")).onClick = OnSwitchClicked;

            foreach (KeyValuePair<Direction, GameObject> pair in Maps)
            {
                m_itemOn.AddRange(pair.Value.FindChildContainName("On"));
                m_itemOff.AddRange(pair.Value.FindChildContainName("Off"));
            }

            for(int i = 0; i < m_itemOn.Count; i++)
            {
                // += adds to any handler already attached to the listener.
                EventListener.Get(m_itemOn[i]).onClick += OnSetOS;
            }

            for(int i = 0; i < m_itemOff.Count; i++)
            {
                EventListener.Get(m_itemOff[i]).onClick += OnSetOS;
            }
        }

        public void SetSwitch(bool value)
        {
            m_switchOn = value;
            UpdateSwitch();
        }

        private void UpdateSwitch()
        {
            for(int i = 0; i < m_itemOn.Count; i++)
            {
                m_itemOn[i].SetActive(m_switchOn);
                // Doors are forced hidden whatever the switch state until the code is cleared.
                if(m_itemOn[i].name.Contains("Door") && !CodeClear)
                {
                    m_itemOn[i].SetActive(false);
                }
            }

            for(int i = 0; i < m_itemOff.Count; i++)
            {
                m_itemOff[i].SetActive(!m_switchOn);
                if (m_itemOff[i].name.Contains("Door") && !CodeClear)
                {
                    m_itemOff[i].SetActive(false);
                }
            }
        }

        private void OnSwitchClicked(GameObject button)
        {
            // Trace: the first click only sends FirstSwitch; the second, with the switch on, sends
            // FirstSwitchOff and turns it off; the third turns it back on with no message.
            if (!m_firstSwitch)
            {
                m_firstSwitch = true;
                Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "FirstSwitch");
                return;
            }
            else if (m_switchOn)
            {
                m_switchCount++;
                if (m_switchCount == 1)
                {
                    Services.Get<EventManager>().SendEvent("EVENT_SET_OS", "FirstSwitchOff");
                }
            }
            Services.Get<AudioManager>().PlaySfx("Audio/Switch");
            // The event carries the new state and is sent before the local state changes.
            Services.Get<EventManager>().SendEvent("EVENT_SET_SWITCH", !m_switchOn);
            SetSwitch(!m_switchOn);
        }

        private void OnSetOS(GameObject button)
        {
            // Switch_On and Switch_Off are ignored, although their names put them in the On/Off
            // lists.
            if(button.name == "Switch_On" || button.name == "Switch_Off")
            {
                return;
            }

            // Checks run in order: code, Phrodite, door, then cleared; after clearing, only doors
            // still respond.
            if (button.name.Contains("Code") && !CodeClear)
            {
                Services.Get<EventManager>().SendEvent("EVENT_CODE_OPEN", null);
                return;
            }

            if (button.name.Contains("Phrodite") && !CodeClear)
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", m_isCheck ? DIALOG_PHRODITE_CHECK : DIALOG_PHRODITE_UNCHECK);
                return;
            }

            if (button.name.Contains("Door"))
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", DIALOG_TRIGGER_DRAMA);
                return;
            }

            if (CodeClear)
            {
                return;
            }

            // Any other object marks the level as checked and sends its own name as the
            // EVENT_SET_OS payload.
            m_isCheck = true;
            Services.Get<EventManager>().SendEvent("EVENT_SET_OS", button.name);
        }
    }
}
