/*
 * Shows a character profile page with one button per entry in m_characterNames and three images
 * (picture, info and name) for the selected character. The constructor wires up a back button and
 * the character buttons, takes the selected and unselected x positions from the first two buttons'
 * layout, and shows the first character. Clicking another character slides the buttons between
 * those two positions and fades in that character's three textures. The back button plays a sound
 * and sends EVENT_DIALOG_FINISHED.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SybeVo;
using SybeVo.Audio;
using SybeVo.Event;
using SybeVo.Resource;
using SybeVo.Utils;
using SybeVo.UI;

namespace GuiltyGate.UI
{
    public class CharacterInfoScreen : ScreenBase
    {
        // The resource path.
        private const string RESOURCE_PATH = "CharacterInfo/";

        // The position of the button that be selected.
        private float m_selectPosition = 0;

        // The position of the button that not be selected.
        private float m_normalPosition = 0;

        // The button that is selected.
        private int m_curButton = 0;

        // The character buttons.
        private GameObject[] m_characterButtons;

        // The image of the current character.
        private RawImage m_characterImage;

        // The information of the current character.
        private RawImage m_characterInfo;

        // The name of the current character.
        private RawImage m_characterName;

        // Character names for each button.
        private string[] m_characterNames =
        {
            "Router",
            "IT",
            "Phrodite",
        };

        public CharacterInfoScreen()
        {
            LoadScreen("UI/CharacterInfoScreen");

            SetupButtons();
        }

        /// <summary>
        /// Plays the forward.
        /// </summary>
        public void PlayForward()
        {
            Image black = Root.GetChildComponent<Image>("Black");
            // Fades the Black cover image from opaque to clear over 0.5 s.
            black.color = new Color(0, 0, 0, 1f);
            black.DOFade(0, 0.5f);
        }

        /// <summary>
        /// Setup the buttons.
        /// </summary>
        private void SetupButtons()
        {
            GameObject button = Root.FindChild("BackButton");
            EventListener.Get(button).onClick = OnBackClicked;
            m_characterButtons = new GameObject[m_characterNames.Length];

            for (int i = 0; i < m_characterButtons.Length; i++)
            {
                // Buttons are found by name as "Button_" plus each entry, for example "Button_IT",
                // so the array follows the order of m_characterNames.
                button = Root.FindChild("Button_" + m_characterNames[i]);
                m_characterButtons[i] = button;
                EventListener.Get(button).onClick = OnCharacterClicked;
            }

            // Both x positions come from the starting layout, taking button 0 as selected and
            // button 1 as unselected. This needs at least two names and matches m_curButton
            // starting at 0.
            m_selectPosition = m_characterButtons[0].transform.localPosition.x;
            m_normalPosition = m_characterButtons[1].transform.localPosition.x;

            m_characterImage = Root.GetChildComponent<RawImage>("CharacterImage");
            m_characterInfo = Root.GetChildComponent<RawImage>("CharacterInfo");
            m_characterName = Root.GetChildComponent<RawImage>("CharacterName");

            UpdateCharacterInfo();
        }

        /// <summary>
        /// Updates the character information.
        /// </summary>
        private void UpdateCharacterInfo()
        {
            // Each image is reset to transparent white and then fades in over 0.5 s.
            Color color = new Color(1.0f, 1.0f, 1.0f, 0);
            ResourceManager resourceManager = Services.Get<ResourceManager>();

            // Character image.
            m_characterImage.color = color;
            // Paths are built from the selected name, for example "CharacterInfo/IT",
            // "CharacterInfo/IT_Info" and "CharacterInfo/IT_Name". Each texture is checked out and
            // checked back in right afterwards, while the image keeps the reference.
            m_characterImage.texture = resourceManager.CheckOut<Texture>(RESOURCE_PATH + m_characterNames[m_curButton], true);
            m_characterImage.DOFade(1, 0.5f);
            resourceManager.CheckIn(RESOURCE_PATH + m_characterNames[m_curButton]);
            
            // Character information.
            m_characterInfo.color = color;
            m_characterInfo.texture = resourceManager.CheckOut<Texture>(RESOURCE_PATH + m_characterNames[m_curButton] + "_Info", true);
            m_characterInfo.DOFade(1, 0.5f);
            resourceManager.CheckIn(RESOURCE_PATH + m_characterNames[m_curButton] + "_Info");

            // Character name.
            m_characterName.color = color;
            m_characterName.texture = resourceManager.CheckOut<Texture>(RESOURCE_PATH + m_characterNames[m_curButton] + "_Name", true);
            m_characterName.DOFade(1, 0.5f);
            resourceManager.CheckIn(RESOURCE_PATH + m_characterNames[m_curButton] + "_Name");
        }

        #region Event Handler

        /// <summary>
        /// Event triggered by back clicked.
        /// </summary>
        /// <param name="button">Button.</param>
        private void OnBackClicked(GameObject button)
        {
            Services.Get<AudioManager>().PlaySfx("Audio/ui_back");
            // Sends EVENT_DIALOG_FINISHED with no payload.
            Services.Get<EventManager>().SendEvent("EVENT_DIALOG_FINISHED", null);
        }

        /// <summary>
        /// Event triggered by character clicked.
        /// </summary>
        /// <param name="button">Button.</param>
        private void OnCharacterClicked(GameObject button)
        {
            for(int i = 0; i < m_characterButtons.Length; i++)
            {
                if(m_characterButtons[i] == button)
                {
                    // Clicking the character that is already selected returns at once, so its
                    // images are not reloaded or faded in again.
                    if(m_curButton == i)
                    {
                        return;
                    }

                    m_curButton = i;
                    // The clicked button slides to the selected x and every other button to the
                    // unselected x, each over 0.5 s.
                    m_characterButtons[i].transform.DOLocalMoveX(m_selectPosition, 0.5f);
                }
                else
                {
                    m_characterButtons[i].transform.DOLocalMoveX(m_normalPosition, 0.5f);
                }
            }

            // Loads the three images for the new selection once the buttons have started moving.
            UpdateCharacterInfo();
        }

        #endregion
    }
}
