/*
 * Draws the full-screen room background. It picks a texture from the current chapter, facing
 * direction and switch state, covers each change with a black fade, and turns two minimap arrows
 * to match the facing. SwapLeft and SwapRight work out the neighbouring direction and first look
 * for an unseen dialog that should play before the turn; they send EVENT_SET_DIRECTION only if no
 * such dialog starts. SetDirection stores the facing, checks for a dialog tied to arriving there,
 * and then redraws. SetChapter has to run before anything is drawn, because SetBackground does
 * nothing while the chapter is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SybeVo.UI;
using SybeVo;
using SybeVo.Event;
using SybeVo.Resource;
using SybeVo.Utils;
using GuiltyGate.Data;

namespace GuiltyGate.UI
{
    public class BackgroundScreen : ScreenBase
    {
        private RawImage m_image;
        private RawImage m_swapAnimation;
        /// <summary>
        /// Holds the most recent swap fade so that the next background change can pause it before
        /// starting a new one.
        /// </summary>
        private Tweener m_tweener;

        /// <summary>
        /// Minimap holder, shown, hidden and flipped independently of the background.
        /// </summary>
        private GameObject m_minimap;
        private GameObject m_clockwise;
        private GameObject m_anticlockwise;

        private RawImage m_roomImage;

        /// <summary>
        /// Overlay used by every flash effect; it starts hidden and each Trigger method switches it
        /// on.
        /// </summary>
        private RawImage m_flashImage;

        // Background current chapter.
        private string m_chapter;

        // Background current direction.
        private Direction m_direction;

        // Is background visible.
        private bool m_visible;

        // switch on.
        private bool m_switchOn;

        /// <summary>
        /// At construction no chapter is set, so the closing SetSwitch(true) only records the
        /// switch state and SetBackground returns early. The swap overlay and the minimap are moved
        /// from Root to Root's parent, so they are no longer Root's children; DestroySwapAnimation
        /// and DestroyMinimap release them on their own.
        /// </summary>
        public BackgroundScreen()
        {
            // Load screen.
            LoadScreen("UI/BackgroundScreen");

            // Fit to the whole screen size by anchors.
            Root.FitScreen();

            // Get background image component.
            m_image = Root.GetChildComponent<RawImage>("Background");

            // Get swap animation component.
            m_swapAnimation = Root.GetChildComponent<RawImage>("SwapAnimation");

            // Get minimap component.
            m_minimap = Root.FindChild("Minmap");
            m_clockwise = m_minimap.FindChild("Clockwise");
            m_anticlockwise = m_minimap.FindChild("Anticlockwise");

            // Get room component.
            m_roomImage = Root.GetChildComponent<RawImage>("Room");

            // Get flash component.
            m_flashImage = Root.GetChildComponent<RawImage>("Flash");
            // The flash overlay starts hidden; TriggerFlash, TriggerBlack and TriggerWhite each
            // turn it back on.
            m_flashImage.gameObject.SetActive(false);

            // Set swap animation to root parent.
            m_swapAnimation.transform.SetParent(Root.transform.parent);

            // Set miniMap to root parent.
            m_minimap.transform.SetParent(Root.transform.parent);

            // Set switch ability.
            SetSwitch(true);
        }

        /// <summary>
        /// Enable or disable the minimap.
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        public void SetMinimap(bool value)
        {
            m_minimap.SetActive(value);
            if(value)
            {
                // When shown, the minimap starts turned 90 degrees about Y and rotates flat over
                // 0.5 s, which gives a flip-in. Hiding it is instant.
                m_minimap.transform.localEulerAngles = new Vector3(0, 90, 0);
                m_minimap.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);
            }
        }

        /// <summary>
        /// Enable flash effect by specified dialogkey.
        /// </summary>
        /// <param name="dialogKey">Dialog key.</param>
        public void TriggerFlash(string dialogKey)
        {
            // Hides the minimap for the effect; nothing in this method shows it again.
            SetMinimap(false);

            m_flashImage.gameObject.SetActive(true);
            // The overlay starts as transparent black, and the delays put the tweens on one
            // timeline: fade in from 0 to 0.5 s, fade out from 0.5 to 0.75 s, fade in again from
            // 0.75 to 1.15 s, then a final 0.1 s fade from 2.0 s.
            m_flashImage.color = new Color(0, 0, 0, 0);
            m_flashImage.DOFade(1, 0.5f);
            m_flashImage.DOFade(0, 0.25f).SetDelay(0.5f);
            m_flashImage.DOFade(1, 0.4f).SetDelay(0.75f);

            // Only this last tween has a completion handler, so EVENT_TRIGGER_DIALOG with
            // dialogKey goes out about 2.1 s after the call, while the overlay is opaque.
            m_flashImage.DOFade(1, 0.1f).SetDelay(2.0f).OnComplete(()=>
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", dialogKey);
            });
        }

        /// <summary>
        /// Trigger black flash effect.
        /// </summary>
        public void TriggerBlack()
        {
            m_flashImage.gameObject.SetActive(true);
            // Returns when the overlay is already exactly opaque black, so a repeated call does
            // not restart the fade from transparent.
            if(m_flashImage.color == Color.black)
            {
                return;
            }

            m_flashImage.color = new Color(0, 0, 0, 0);
            m_flashImage.DOColor(Color.black, 0.5f);
        }

        /// <summary>
        /// Trigger white flash effect.
        /// </summary>
        public void TriggerWhite()
        {
            m_flashImage.gameObject.SetActive(true);
            // The overlay moves to opaque white over 0.5 s. The alpha fade begins as that ends and
            // lasts 1 s, and the overlay is then hidden, about 1.5 s in all.
            m_flashImage.DOColor(Color.white, 0.5f);

            m_flashImage.DOFade(0, 1).SetDelay(0.5f).OnComplete(()=>
            {
                m_flashImage.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Close flash effect.
        /// </summary>
        public void CloseFlashImage()
        {
            // Only deactivates the overlay; it does not touch any fade tweens.
            m_flashImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets the chapter.
        /// </summary>
        /// <param name="chapter">Chapter.</param>
        public void SetChapter(string chapter)
        {
            // Changing chapter hides any flash, reloads the room image through SetMinimap() and
            // starts a random BGM. It does not redraw the background; that waits for the next
            // SetDirection or SetSwitch.
            m_flashImage.gameObject.SetActive(false);
            m_chapter = chapter;

            SetMinimap();
            SetBGM();
        }

        /// <summary>
        /// Sets the BGM by chapter type.
        /// </summary>
        private void SetBGM()
        {
            // The AudioManager picks the track; no chapter value is passed to it.
            Services.Get<SybeVo.Audio.AudioManager>().PlayRandomBGM();
        }

        /// <summary>
        /// Check trigger by enter specified point.
        /// </summary>
        /// <returns><c>true</c>, if trigger before map was checked, <c>false</c> otherwise.</returns>
        /// <param name="direction">Direction.</param>
        public bool CheckTriggerBeforeMap(Direction direction)
        {
            DialogDataType dialogDataType = Services.Get<DataManager>().GetDataType<DialogDataType>();
            DialogData dialogData = null;

            ClientData clientData = Services.Get<ClientData>();

            // Dialog entries are fetched by the string keys "1" up to GetCount(), so the data is
            // expected to use consecutive numeric keys.
            for (int i = 1; i <= dialogDataType.GetCount(); i++)
            {
                dialogData = dialogDataType.GetData(i.ToString());
                // Only the first entry whose TriggerBeforeMap names the target direction counts.
                // If that dialog was already shown, the method returns false without looking
                // further, and the turn goes ahead.
                if (dialogData.TriggerBeforeMap == direction.ToString())
                {
                    if (clientData.Game.Data.ShowDialogs.Contains(dialogData.Key))
                    {
                        return false;
                    }

                    // Returning true tells SwapLeft and SwapRight that a dialog has taken over, so
                    // they do not send the direction change.
                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_BEFORE_MAP", dialogData);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check trigger by after enter specified point.
        /// </summary>
        public void CheckTriggerAfterMap()
        {
            DialogDataType dialogDataType = Services.Get<DataManager>().GetDataType<DialogDataType>();
            DialogData dialogData = null;

            ClientData clientData = Services.Get<ClientData>();

            for (int i = 1; i <= dialogDataType.GetCount(); i++)
            {
                dialogData = dialogDataType.GetData(i.ToString());

                // Entries with no after-map trigger are skipped. The first remaining entry that
                // matches the current facing decides the outcome.
                if (string.IsNullOrEmpty(dialogData.TriggerAfterMap))
                {
                    continue;
                }

                if (dialogData.TriggerAfterMap == m_direction.ToString())
                {
                    if (clientData.Game.Data.ShowDialogs.Contains(dialogData.Key))
                    {
                        return;
                    }

                    // The facing is stored and saved before the event is sent, so the saved last
                    // direction is already the one that started this dialog.
                    clientData.Game.SetLastDirection(m_direction);
                    clientData.Save();

                    Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_AFTER_MAP", dialogData);
                    return;
                }
            }
        }

        /// <summary>
        /// Gets the background left direction.
        /// </summary>
        /// <returns>The background left direction.</returns>
        public Direction GetBackgroundLeftDirection()
        {
            // Lowers the direction's integer value by one and wraps anything below 0 to 3,
            // treating the enum as four values 0 to 3 in turning order; from 0 this gives 3.
            int number = (int)m_direction;

            number--;
            if(number < 0)
            {
                number = 3;
            }

            return (Direction)number;
        }

        /// <summary>
        /// Gets the background right direction.
        /// </summary>
        /// <returns>The background right direction.</returns>
        public Direction GetBackgroundRightDirection()
        {
            // Mirror of the left turn: adds one and wraps anything past 3 to 0, so from 3 this
            // gives 0.
            int number = (int)m_direction;

            number++;
            if (number > 3)
            {
                number = 0;
            }

            return (Direction)number;
        }

        /// <summary>
        /// Sets the direction.
        /// </summary>
        /// <param name="direction">Direction.</param>
        public void SetDirection(Direction direction)
        {
            // The facing is stored first so that CheckTriggerAfterMap sees the new direction; the
            // background then redraws with the swap fade.
            m_direction = direction;

            CheckTriggerAfterMap();

            SetBackground(true);
        }

        /// <summary>
        /// Set minimap.
        /// </summary>
        public void SetMinimap()
        {
            // Looks up map data by the chapter string and shows its room texture rotated by that
            // map's InitialAngle.
            MapData mapData = Services.Get<DataManager>().GetDataType<MapDataType>().GetData(m_chapter);

            ResourceManager resourceManager = Services.Get<ResourceManager>();
            // The texture is checked out and then checked straight back in, while the image keeps
            // the returned reference.
            Texture texture = resourceManager.CheckOut<Texture>(mapData.Room, true);
            resourceManager.CheckIn(mapData.Room);
            m_roomImage.texture = texture;
            m_roomImage.transform.localEulerAngles = new Vector3(0, 0, mapData.InitialAngle);
        }

        /// <summary>
        /// Sets the background.
        /// </summary>
        /// <param name="playAnimation">If set to <c>true</c> play animation.</param>
        public void SetBackground(bool playAnimation = true)
        {
            // Without a chapter no path can be built, so nothing is drawn; this is the state right
            // after construction.
            if (string.IsNullOrEmpty(m_chapter))
            {
                return;
            }

            ResourceManager resourceManager = Services.Get<ResourceManager>();
            Texture texture = resourceManager.CheckOut<Texture>(GetBackgroundPath(), false);

            // A swap fade that is still running is paused and the overlay made transparent, so the
            // new change does not start from a half-finished fade.
            if (m_tweener != null)
            {
                m_tweener.Pause();
                m_swapAnimation.color = new Color(0, 0, 0, 0);
            }

            m_image.texture = texture;
            // With animation, the overlay jumps to opaque black and fades to clear over 1 s on top
            // of the new texture. Without animation, the change shows at once.
            if (playAnimation)
            {
                m_swapAnimation.gameObject.SetActive(true);
                m_swapAnimation.color = Color.black;
                m_tweener = m_swapAnimation.DOFade(0, 1).OnComplete(() =>
                {
                    m_swapAnimation.gameObject.SetActive(false);
                });
            }

            // The minimap arrows are turned on every redraw, even when only the switch changed.
            UpdateMinimap();
        }

        /// <summary>
        /// Sets the switch.
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        public void SetSwitch(bool value)
        {
            // The switch affects only chapter "1" paths, through the "_Off" suffix. Turning it on
            // redraws with the fade; turning it off redraws without it.
            m_switchOn = value;

            SetBackground(m_switchOn);
        }

        /// <summary>
        /// Updates the minimap.
        /// </summary>
        private void UpdateMinimap()
        {
            // Both arrows rotate over 1 s to mirrored angles for the current facing, for example
            // 90 and -90 degrees for E.
            m_clockwise.transform.DOLocalRotate(GetClockwiseAngle(), 1);
            m_anticlockwise.transform.DOLocalRotate(GetAntiClockwiseAngle(), 1);
        }

        /// <summary>
        /// Gets the background path.
        /// </summary>
        /// <returns>The background path.</returns>
        private string GetBackgroundPath()
        {
            string level = string.Empty;
            string direction = string.Empty;

            // Chapter "0" uses its own folder and the facing as it is, for example "Maps/0/W". Any
            // other chapter uses folder "6" if its name contains "6", and folder "1" otherwise.
            if(m_chapter == "0")
            {
                level = "0";
                direction = m_direction.ToString();
            }
            else
            {
                if (m_chapter.Contains("6"))
                {
                    level = "6";
                }
                else
                {
                    level = "1";
                }

                // Other chapters have only N and E images. Opposite facings share one image, and
                // chapters whose name contains "W" swap the pairing. For example, chapter "6W"
                // facing S gives "Maps/6/E", while chapter "2" facing S gives "Maps/1/N".
                if(m_chapter.Contains("W"))
                {
                    switch(m_direction)
                    {
                        case Direction.N:
                        case Direction.S:
                            direction = Direction.E.ToString();
                            break;

                        case Direction.E:
                        case Direction.W:
                            direction = Direction.N.ToString();
                            break;
                    }
                }
                else
                {
                    switch (m_direction)
                    {
                        case Direction.N:
                        case Direction.S:
                            direction = Direction.N.ToString();
                            break;

                        case Direction.E:
                        case Direction.W:
                            direction = Direction.E.ToString();
                            break;
                    }
                }

                
            }

            string path = string.Format("Maps/{0}/{1}", level, direction);

            // Only chapter "1" has switch-off variants: facing E with the switch off gives
            // "Maps/1/E_Off".
            if(m_chapter == "1" && !m_switchOn)
            {
                path += "_Off";
            }

            return path;
        }

        /// <summary>
        /// Gets the clockwise angle.
        /// </summary>
        /// <returns>The clockwise angle.</returns>
        private Vector3 GetClockwiseAngle()
        {
            Vector3 angle = Vector3.zero;

            // Maps each facing to a z rotation in 90-degree steps, from N at 0 to W at 270.
            switch (m_direction)
            {
                case Direction.N:
                    angle = Vector3.zero;
                    break;

                case Direction.E:
                    angle = new Vector3(0, 0, 90);
                    break;

                case Direction.S:
                    angle = new Vector3(0, 0, 180);
                    break;

                case Direction.W:
                    angle = new Vector3(0, 0, 270);
                    break;
            }

            return angle;
        }

        /// <summary>
        /// Gets the anti clockwise angle.
        /// </summary>
        /// <returns>The anti clockwise angle.</returns>
        private Vector3 GetAntiClockwiseAngle()
        {
            Vector3 angle = Vector3.zero;

            // Uses the same steps as GetClockwiseAngle but negated, so the two arrows turn in
            // opposite directions.
            switch (m_direction)
            {
                case Direction.N:
                    angle = Vector3.zero;
                    break;

                case Direction.E:
                    angle = new Vector3(0, 0, -90);
                    break;

                case Direction.S:
                    angle = new Vector3(0, 0, -180);
                    break;

                case Direction.W:
                    angle = new Vector3(0, 0, -270);
                    break;
            }

            return angle;
        }

        /// <summary>
        /// Sets the visible.
        /// </summary>
        /// <param name="visible">If set to <c>true</c> visible.</param>
        public void SetVisible(bool visible)
        {
            // This flag decides whether SwapLeft and SwapRight act at all; the minimap is shown or
            // hidden along with it.
            m_visible = visible;

            m_minimap.SetActive(visible);
        }

        /// <summary>
        /// Event triggered by swap left button.
        /// </summary>
        public void SwapLeft()
        {
            // Swaps are ignored while the background is not visible.
            if(!m_visible)
            {
                return;
            }

            Direction direction = GetBackgroundLeftDirection();
            // This method never changes m_direction itself. It only sends EVENT_SET_DIRECTION, and
            // not even that when CheckTriggerBeforeMap has started a dialog.
            if(!CheckTriggerBeforeMap(direction))
            {
                Services.Get<EventManager>().SendEvent("EVENT_SET_DIRECTION", direction);
            }
        }

        /// <summary>
        /// Event triggered by swap right button.
        /// </summary>
        public void SwapRight()
        {
            if(!m_visible)
            {
                return;
            }

            Direction direction = GetBackgroundRightDirection();
            // Same flow as SwapLeft, using the next direction instead of the previous one.
            if (!CheckTriggerBeforeMap(direction))
            {
                Services.Get<EventManager>().SendEvent("EVENT_SET_DIRECTION", direction);
            }
        }

        /// <summary>
        /// Destroy minimap.
        /// </summary>
        public void DestroyMinimap()
        {
            // The minimap was moved out from under Root in the constructor, so it is released here
            // on its own.
            Services.Get<ResourceManager>().CheckInAndDestroy(m_minimap);
        }

        /// <summary>
        /// Destroy swap animation.
        /// </summary>
        public void DestroySwapAnimation()
        {
            // The swap overlay also sits outside Root since the constructor and is released
            // separately.
            Services.Get<ResourceManager>().CheckInAndDestroy(m_swapAnimation.gameObject);
        }
    }
}
