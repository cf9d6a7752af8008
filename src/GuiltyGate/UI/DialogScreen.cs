/*
 * Shows one dialog entry at a time. SetDialog applies the background, title, character image and
 * description, and Update then reveals the description one entry per 0.1 seconds. Red runs are
 * wrapped in colour tags around each character, so the partly shown text stays valid rich text.
 * Init must run before SetDialog, because SetDialog reads the client data and the skip path reads
 * the dialog database that Init stores. Entries titled "系統" go to a system panel that slides in
 * and shows the whole text at once. Next and OK either finish the reveal or, once it is done,
 * follow the entry's next link or fire its first non-empty trigger.
 */
namespace GuiltyGate.UI
{
    using SybeVo.Audio;
    using SybeVo.Event;
    using SybeVo.Resource;
    using SybeVo.UI;
    using SybeVo.Utils;
    using GuiltyGate.Data;
    using System.Collections.Generic;
    using DG.Tweening;
    using SybeVo;
    using UnityEngine.UI;
    using UnityEngine;

    public class DialogScreen : ScreenBase, IUpdatable
    {
        /// <summary>
        /// This is the number of seconds between revealed characters; at 0.1, a 20-character line
        /// takes about 2 seconds.
        /// </summary>
        private const float TEXT_SPEED = 0.1f;

        private GameObject m_dialogRoot = null;

        private RawImage m_backgroundImage = null;
        private RawImage m_characterImage = null;
        /// <summary>
        /// These hold the last tween started on each image, so that a new dialog can pause it
        /// before starting its own.
        /// </summary>
        private Tweener m_characterTweener = null;
        private Tweener m_backgroundTweener = null;

        private Text m_title = null;
        private Text m_description = null;
        private GameObject m_nextButton = null;
        private GameObject m_skipButton = null;
        private GameObject m_endAnimation = null;

        private GameObject m_systemRoot = null;
        private Text m_systemDescription = null;
        private GameObject m_okButton = null;

        /// <summary>
        /// This is opaque-white RGB with zero alpha, and fade-ins start from it.
        /// </summary>
        private Color m_alphaColor = new Color(1, 1, 1, 0);
        private DialogData m_dialog = null;
        private DialogDataType m_dialogDatabase = null;
        /// <summary>
        /// Holds the full description including its tags, which is shown at once when the reveal is
        /// cut short.
        /// </summary>
        private string m_finalDescription = null;
        private Queue<string> m_dialogQueue = null;
        /// <summary>
        /// True while characters are still being revealed; Update and the Next handler both branch
        /// on it.
        /// </summary>
        private bool m_isPlaying = false;

        private float m_timer = 0;
        private ClientData m_clientData = null;

        public DialogScreen()
        {
            LoadScreen("UI/DialogScreen");
            Root.FitScreen();

            this.m_dialogRoot = Root.FindChild("Background");
            this.m_systemRoot = Root.FindChild("System");

            this.m_backgroundImage = Root.GetChildComponent<RawImage>("BackgroundImage");
            this.m_characterImage = Root.GetChildComponent<RawImage>("CharacterImage");
            this.m_title = Root.GetChildComponent<Text>("Title");
            this.m_description = Root.GetChildComponent<Text>("Description");
            this.m_systemDescription = Root.GetChildComponent<Text>("SystemDescription");

            this.m_endAnimation = Root.FindChild("EndAnimation");
            this.m_endAnimation.SetActive(false);
            this.m_endAnimation.transform.localPosition = new Vector3(this.m_endAnimation.transform.localPosition.x, 60, 0);
            // The end marker starts at y 60 and bobs between 60 and 40 forever, because the yoyo
            // loop count is -1.
            this.m_endAnimation.transform.DOLocalMoveY(40, 0.5f).SetLoops(-1, LoopType.Yoyo);

            this.m_nextButton = Root.FindChild("NextButton");
            this.m_skipButton = Root.FindChild("SkipButton");
            this.m_okButton = Root.FindChild("OKButton");

            EventListener.Get(m_nextButton).onClick = OnNextButtonClicked;
            EventListener.Get(m_skipButton).onClick = OnSkipButtonClicked;
            // OK shares the Next handler, so the system panel advances the same way the normal
            // panel does.
            EventListener.Get(m_okButton).onClick = OnNextButtonClicked;
            m_skipButton.SetActive(false);
        }

        public void Init()
        {
            this.m_clientData = Services.Get<ClientData>();
            this.m_dialogDatabase = Services.Get<DataManager>().GetDataType<DialogDataType>();
            this.m_characterImage.texture = null;
        }

        public void SetDialog(DialogData dialog)
        {
            // Entries with an empty key are ignored, and so are keys already recorded in
            // ShowDialogs, which leaves the current dialog on screen.
            if (string.IsNullOrEmpty(dialog.Key))
            {
                return;
            }

            if (this.m_clientData.Game.Data.ShowDialogs.Contains(dialog.Key))
            {
                return;
            }

            this.m_dialog = dialog;

            // In these chapters the key is parsed as an integer, so keys there must be numeric. In
            // chapter "0", keys from 45 up switch the background music; in chapter "6W", keys from
            // 4 up switch it.
            if (this.m_clientData.Game.Data.LastChapter == "0" && int.Parse(this.m_dialog.Key) >= 45)
            {
                Services.Get<AudioManager>().PlayBGM("Audio/BGM/Level_000_BGM_2", 1);
            }
            if (this.m_clientData.Game.Data.LastChapter == "6W" && int.Parse(this.m_dialog.Key) >= 4)
            {
                Services.Get<AudioManager>().PlayBGM("Audio/BGM/Level_06W_BGM_2", 1);
            }

            // SaveAfterDialog marks another dialog's key as shown and saves at once, before this
            // entry is even displayed.
            if (!string.IsNullOrEmpty(this.m_dialog.SaveAfterDialog))
            {
                this.m_clientData.Game.SetShowDialog(this.m_dialog.SaveAfterDialog);
                this.m_clientData.Save();
            }

            if (this.m_dialog.TriggerOnce)
            {
                this.m_clientData.Game.SetLastDialog(this.m_dialog.Key);
                this.m_clientData.Save();
            }


            SetBackgroundImage(this.m_dialog.BackgroundImage);
            SetTitle(this.m_dialog.Title);
            SetDescription(this.m_dialog.Description);
            SetCharacterImage(this.m_dialog.CharacterImage, this.m_dialog.ImageAnimation);

            // The title alone chooses the panel: "系統" shows the system panel and hides the normal
            // one, and any other title does the opposite.
            this.m_dialogRoot.SetActive(this.m_dialog.Title != "系統");
            this.m_systemRoot.SetActive(this.m_dialog.Title == "系統");
            if (this.m_systemRoot.activeSelf)
            {
                this.m_systemRoot.transform.localPosition = new Vector3(-1200f, 0f, 0f);
                this.m_systemRoot.transform.DOLocalMoveX(0f, 0.5f);
            }

            this.m_endAnimation.SetActive(false);
        }

        /// <summary>
        /// The texture is checked out and checked in right away, keeping only the reference. An
        /// empty path fades the background out over 0.5 seconds and then clears it. A different
        /// texture is swapped in, and fades in over 0.75 seconds only when no texture was shown
        /// before. The same texture just restores full colour, position and scale.
        /// </summary>
        private void SetBackgroundImage(string imagePath)
        {
            Texture image = null;
            if (string.IsNullOrEmpty(imagePath))
            {
                image = null;
            }
            else
            {
                image = Services.Get<ResourceManager>().CheckOut<Texture>(imagePath);
                Services.Get<ResourceManager>().CheckIn(imagePath);
            }

            // A tween left over from the previous dialog is paused, and the colour is snapped to
            // its end state: transparent if no texture is shown, opaque otherwise.
            if (this.m_backgroundTweener != null)
            {
                this.m_backgroundTweener.Pause();

                if (this.m_backgroundImage.texture == null)
                {
                    this.m_backgroundImage.color = m_alphaColor;
                }
                else
                {
                    this.m_backgroundImage.color = Color.white;
                }
            }

            if (image == null)
            {
                this.m_backgroundTweener = this.m_backgroundImage.DOFade(0f, 0.5f).OnComplete(() =>
                {
                    this.m_backgroundImage.texture = image;
                });
            }
            else if (this.m_backgroundImage.texture != image)
            {
                if (this.m_backgroundImage.texture == null)
                {
                    this.m_backgroundTweener = this.m_backgroundImage.DOFade(1, 0.75f);
                }
                this.m_backgroundImage.texture = image;
            }
            else
            {
                this.m_backgroundImage.color = Color.white;
                this.m_backgroundImage.transform.localPosition = Vector3.zero;
                this.m_backgroundImage.transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// The animation list must not be null, because it is searched for tag names. A "Black" tag
        /// outranks "White", and if neither is present any flash image is closed.
        /// </summary>
        private void SetCharacterImage(string imagePath, List<string> animation)
        {
            Texture image = null;
            if (string.IsNullOrEmpty(imagePath))
            {
                image = null;
            }
            else
            {
                image = Services.Get<ResourceManager>().CheckOut<Texture>(imagePath);
                Services.Get<ResourceManager>().CheckIn(imagePath);
            }

            if (this.m_characterTweener != null)
            {
                this.m_characterTweener.Pause();

                if (this.m_characterImage.texture == null)
                {
                    this.m_characterImage.color = m_alphaColor;
                }
                else
                {
                    this.m_characterImage.color = Color.white;
                }
            }


            if (animation.Contains("Black"))
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_BLACK", null);
            }
            else if (animation.Contains("White"))
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_WHITE", null);
            }
            else
            {
                Services.Get<EventManager>().SendEvent("EVENT_CLOSE_FLASH_IMAGE", null);
            }


            if (image == null)
            {
                this.m_characterTweener = this.m_characterImage.DOFade(0f, 0.5f).OnComplete(() =>
                {
                    this.m_characterImage.texture = image;
                });
            }
            else if (this.m_characterImage.texture != image)
            {
                // "None" shows the new texture at full colour at once. Otherwise, with no previous
                // texture or with "FadeIn", it fades in from transparent over 0.75 seconds.
                if (animation.Contains("None"))
                {
                    this.m_characterImage.color = Color.white;
                }
                else if (this.m_characterImage.texture == null || animation.Contains("FadeIn"))
                {
                    this.m_characterImage.color = m_alphaColor;
                    this.m_characterTweener = this.m_characterImage.DOFade(1, 0.75f);
                }

                // ScaleUp takes precedence over SlideIn. Either one sets the colour to opaque and
                // becomes the tracked tween. ScaleUp grows the image's height from 0 over 0.5
                // seconds, and SlideIn moves it from x 1280 to 0 over 0.5 seconds.
                if (animation.Contains("ScaleUp"))
                {
                    this.m_characterImage.color = Color.white;
                    this.m_characterImage.transform.localScale = new Vector3(1f, 0f, 1f);
                    this.m_characterTweener = this.m_characterImage.transform.DOScaleY(1f, 0.5f);
                }
                else if (animation.Contains("SlideIn"))
                {
                    this.m_characterImage.color = Color.white;
                    this.m_characterImage.transform.localPosition = new Vector3(1280f, 0f, 0f);
                    this.m_characterTweener = this.m_characterImage.transform.DOLocalMoveX(0f, 0.5f);
                }

                this.m_characterImage.texture = image;
                // This is called after the new texture is assigned, so the image takes that
                // texture's pixel size.
                this.m_characterImage.SetNativeSize();
            }
            else
            {
                this.m_characterImage.color = Color.white;
                this.m_characterImage.transform.localPosition = Vector3.zero;
                this.m_characterImage.transform.localScale = Vector3.one;
            }
        }

        private void SetTitle(string title)
        {
            this.m_title.text = title;
        }

        private void SetDescription(string description)
        {
            this.m_finalDescription = description;
            InitializeAnimation();
        }

        /// <summary>
        /// Splitting on the red tags with RemoveEmptyEntries gives alternating plain and red runs.
        /// For example, "Hi &lt;color=#ff0000ff&gt;Bob&lt;/color&gt;!" gives ["Hi ", "Bob", "!"].
        /// Since the first character is not '&lt;', normalIndex is 0, so runs 0 and 2 are plain and
        /// run 1 is queued as three separately tagged characters. The description must be
        /// non-empty, because its first character is read.
        /// </summary>
        private void InitializeAnimation()
        {
            this.m_description.text = string.Empty;
            this.m_isPlaying = true;
            this.m_dialogQueue = new Queue<string>();


            string[] splitter = new string[] { "<color=#ff0000ff>", "</color>" };
            string[] splitResult = this.m_finalDescription.Split(splitter, System.StringSplitOptions.RemoveEmptyEntries);

            int normalIndex = (this.m_finalDescription[0] != '<') ? 0 : 1;

            for (int i = 0; i < splitResult.Length; ++i)
            {
                char[] dialogChars = splitResult[i].ToCharArray();
                for (int j = 0; j < dialogChars.Length; ++j)
                {
                    if (i % 2 == normalIndex)
                    {
                        this.m_dialogQueue.Enqueue(dialogChars[j].ToString());
                    }
                    else
                    {
                        this.m_dialogQueue.Enqueue("<color=#ff0000ff>" + dialogChars[j].ToString() + "</color>");
                    }
                }
            }

            // System entries show the full text straight away and skip the reveal, so the end
            // marker is not started for them.
            if (this.m_dialog.Title == "系統")
            {
                this.m_systemDescription.text = this.m_finalDescription;
                this.m_isPlaying = false;
            }
        }

        /// <summary>
        /// The timer is reset to 0 rather than reduced, so at most one entry is revealed per call
        /// and any leftover time is dropped. When the queue empties, the reveal stops and the end
        /// marker fades in.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (!this.m_isPlaying)
            {
                return;
            }

            if (this.m_isPlaying)
            {
                this.m_timer += deltaTime;

                if (this.m_timer >= TEXT_SPEED)
                {
                    this.m_timer = 0;
                    this.m_description.text = string.Format(@"{0}{1}", this.m_description.text, this.m_dialogQueue.Dequeue());

                    if (this.m_dialogQueue.Count == 0)
                    {
                        this.m_isPlaying = false;
                        PlayEndAnimation();
                    }
                }
            }
        }

        /// <summary>
        /// Every click plays the sound. During a reveal the click only completes the text. After
        /// the reveal, an entry with no next link fires the first non-empty trigger from this
        /// order: item, option, flash, chapter ("END" ends the game). If none is set, it sends
        /// EVENT_DIALOG_FINISHED.
        /// </summary>
        private void OnNextButtonClicked(GameObject button)
        {
            this.PlayClickSfx();

            if (!this.m_isPlaying)
            {
                if (string.IsNullOrEmpty(this.m_dialog.NextDialog))
                {
                    if (!string.IsNullOrEmpty(this.m_dialog.TriggerItem))
                    {
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_ITEM", this.m_dialog.TriggerItem);
                    }
                    else if (this.m_dialog.TriggerOption.Count != 0)
                    {
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_OPTION", this.m_dialog);
                    }
                    else if (!string.IsNullOrEmpty(this.m_dialog.TriggerFlash))
                    {
                        Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_FLASH", this.m_dialog.TriggerFlash);
                    }
                    else if (!string.IsNullOrEmpty(this.m_dialog.SetChapter))
                    {
                        if (this.m_dialog.SetChapter != "END")
                        {
                            Services.Get<EventManager>().SendEvent("EVENT_SET_CHAPTER", this.m_dialog.SetChapter);
                        }
                        else
                        {
                            Services.Get<EventManager>().SendEvent("EVENT_GAME_END", null);
                        }
                    }
                    else
                    {
                        Services.Get<EventManager>().SendEvent("EVENT_DIALOG_FINISHED", null);
                    }
                }
                else
                {
                    // The flag is set before the event, so a second click that arrives before a
                    // new dialog resets it takes the reveal-finishing branch and does not send the
                    // link again.
                    this.m_isPlaying = true;

                    if (this.m_dialog.TriggerOnce)
                    {
                        // When the player moves on, TriggerOnce marks this key as shown, so
                        // SetDialog will refuse it later.
                        this.m_clientData.Game.SetShowDialog(this.m_dialog.Key);
                        this.m_clientData.Save();
                    }

                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", this.m_dialog.NextDialog);
                }
            }
            else
            {
                this.m_isPlaying = false;
                this.m_description.text = this.m_finalDescription;
                PlayEndAnimation();
            }
        }

        /// <summary>
        /// Skip walks the NextDialog chain through the database. For each entry that has a next
        /// link, it records the SaveAfterDialog key and any TriggerOnce key, then saves. For a
        /// chain 10→11→12 where 12 has no link, it marks 10 and 11 and sends EVENT_TRIGGER_DIALOG
        /// with "12". The last entry is not marked.
        /// </summary>
        private void OnSkipButtonClicked(GameObject button)
        {
            this.PlayClickSfx();

            this.m_isPlaying = false;
            if (string.IsNullOrEmpty(this.m_dialog.NextDialog))
            {
                this.m_description.text = this.m_dialog.Description;
            }
            else
            {
                while (!string.IsNullOrEmpty(this.m_dialog.NextDialog))
                {
                    if (!string.IsNullOrEmpty(this.m_dialog.SaveAfterDialog))
                    {
                        this.m_clientData.Game.SetShowDialog(this.m_dialog.SaveAfterDialog);
                    }

                    if (this.m_dialog.TriggerOnce)
                    {
                        this.m_clientData.Game.SetShowDialog(this.m_dialog.Key);
                    }

                    this.m_clientData.Save();

                    this.m_dialog = this.m_dialogDatabase.GetData(this.m_dialog.NextDialog);
                }

                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", this.m_dialog.Key);
            }
        }

        private void PlayClickSfx()
        {
            Services.Get<AudioManager>().PlaySfx("Audio/dialog_click");
        }

        private void PlayEndAnimation()
        {
            this.m_endAnimation.SetActive(true);
            // The end marker is reset to transparent and fades in over half a second each time it
            // is shown.
            this.m_endAnimation.GetComponent<RawImage>().color = m_alphaColor;
            this.m_endAnimation.GetComponent<RawImage>().DOFade(1, 0.5f);
        }
    }
}
