/*
 * A keypad screen where ten buttons named "0" to "9" append their own names to the entry, up to
 * four digits. Delete clears the entry, and OK compares the joined digits with the answer stored
 * for the player's last chapter. PlayForward must run before OK can be pressed: it slides the
 * panel in from the right, loads that chapter's code data into m_codeData and clears the entry.
 * Back slides the panel out and sends EVENT_CODE_CLOSE once the slide ends. A correct answer sends
 * EVENT_CODE_CLEAR and then the chapter's dialog trigger.
 */
namespace GuiltyGate.UI
{
    using SybeVo.UI;
    using SybeVo.Utils;
    using SybeVo.Event;
    using SybeVo.Audio;
    using SybeVo;
    using UnityEngine.UI;
    using System.Collections.Generic;
    using GuiltyGate.Data;
    using DG.Tweening;
    using UnityEngine;

    public class CodeScreen : ScreenBase
    {
        private Text m_codeMenu = null;
        /// <summary>
        /// Holds the digits in the order they were pressed, one string per press; OnNumberClick
        /// keeps it at four entries at most.
        /// </summary>
        private List<string> m_currentCode = new List<string>();
        private string m_chapter = null;
        private CodeData m_codeData = null;

        public CodeScreen()
        {
            LoadScreen("UI/CodeScreen");
            this.m_codeMenu = Root.GetChildComponent<Text>("Code");
            this.UpdateCodeMenu();

            EventListener.Get(Root.FindChild("BackButton")).onClick = OnBackButtonClick;

            for (int i = 0; i < 10; ++i)
            {
                // Each digit button's object name is the digit it adds, because OnNumberClick
                // appends button.name.
                EventListener.Get(Root.FindChild(i.ToString())).onClick = OnNumberClick;
            }

            EventListener.Get(Root.FindChild("Button_OK")).onClick = this.OnOKClick;
            EventListener.Get(Root.FindChild("Button_Delete")).onClick = this.OnDeleteClick;
        }

        public void PlayForward()
        {
            // The panel is pushed 800 units right of its current position and then tweened back to
            // x 0 over half a second; from x 0 it starts at 800 and slides in.
            this.Root.transform.localPosition += new Vector3(800f, 0f, 0f);
            this.Root.transform.DOLocalMoveX(0f, 0.5f).SetEase(Ease.OutSine);
            this.m_chapter = Services.Get<ClientData>().Game.Data.LastChapter;
            this.m_codeData = Services.Get<DataManager>().GetDataType<CodeDataType>().GetData(this.m_chapter);
            // OnDeleteClick ignores its argument, so null just resets the entry and the display.
            this.OnDeleteClick(null);
        }

        private void PlayReverse()
        {
            this.Root.transform.DOLocalMoveX(800f, 0.25f).SetEase(Ease.InSine).OnComplete(() =>
            {
                Services.Get<EventManager>().SendEvent("EVENT_CODE_CLOSE", null);
            });
        }

        private void UpdateCodeMenu()
        {
            string resultCode = string.Empty;
            for (int i = 0; i < this.m_currentCode.Count; ++i)
            {
                resultCode += this.m_currentCode[i];
            }
            this.m_codeMenu.text = resultCode;
        }

        private void OnBackButtonClick(GameObject button)
        {
            this.PlayReverse();
        }

        private void OnNumberClick(GameObject button)
        {
            // A fifth press is ignored with no sound and no change to the display.
            if (this.m_currentCode.Count < 4)
            {
                Services.Get<AudioManager>().PlaySfx("Audio/code_input");
                this.m_currentCode.Add(button.name);
                UpdateCodeMenu();
            }
        }

        private void OnOKClick(GameObject button)
        {
            string resultCode = string.Empty;
            for (int i = 0; i < this.m_currentCode.Count; ++i)
            {
                resultCode += this.m_currentCode[i];
            }

            Debug.Log("Answer = " + this.m_codeData.Answer);
            Debug.Log("current code = " + resultCode);

            // This is an exact string match and entries shorter than four digits are allowed;
            // pressing 1, 2, 3 gives "123", which matches only an answer of "123".
            if (this.m_codeData.Answer == resultCode)
            {
                Services.Get<AudioManager>().PlaySfx("Audio/CodeCorrect");
                Services.Get<AudioManager>().PlaySfx("Audio/DoorOpen");
                Services.Get<EventManager>().SendEvent("EVENT_CODE_CLEAR", null);
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", this.m_codeData.TriggerDialog);
            }
            else
            {
                Services.Get<AudioManager>().PlaySfx("Audio/CodeError");
            }
        }

        private void OnDeleteClick(GameObject button)
        {
            // A new list replaces the old one, and the display is redrawn as empty.
            this.m_currentCode = new List<string>();
            UpdateCodeMenu();
        }
    }
}
