/*
 * Shows the current chapter's room background with two swap arrows and a minimap, and turns input
 * and game events into screen changes. MainGameState creates it once with STATE_BACKGROUND and
 * also registers it in the OS and code states. The stored state id lets Show and the swap handlers
 * tell the task's own state from those other views. Chapter and direction arrive through
 * SetChapter, SetNewChapter and EVENT_SET_DIRECTION, while flash, black, white and switch events
 * go straight to BackgroundScreen.
 */
using GuiltyGate.Data;
using GuiltyGate.UI;
using SybeVo;
using SybeVo.Event;
using SybeVo.StateManagement;
using SybeVo.Utils;
using UnityEngine;

namespace GuiltyGate.Tasks
{
    public class BackgroundTask : Task
    {
        private BackgroundScreen m_screen;
        private ArrowScreen m_leftArrow;
        private ArrowScreen m_rightArrow;
        /// <summary>
        /// The state in which this task counts as active; the arrows, the minimap and swapping work
        /// only while TaskManager.CurrentState equals it.
        /// </summary>
        private long m_state;

        public BackgroundTask(long backgroundState)
        {
            m_state = backgroundState;

            m_screen = new BackgroundScreen();
            CreateArrowScreen();

            ListenForEvent("SWAP_LEFT", OnSwapLeft);
            ListenForEvent("SWAP_RIGHT", OnSwapRight);
            ListenForEvent("EVENT_SET_DIRECTION", OnSetDirection);
            ListenForEvent("EVENT_SET_SWITCH", OnSetSwitch);
            ListenForEvent("EVENT_SET_OS", OnSetOS);
            ListenForEvent("EVENT_TRIGGER_BLACK", OnTriggerBlack, true);
            ListenForEvent("EVENT_TRIGGER_WHITE", OnTriggerWhite, true);
            ListenForEvent("EVENT_CLOSE_FLASH_IMAGE", OnCloseFlashImage, true);
        }

        public override void Destroy()
        {
            base.Destroy();
            // The minimap and swap animation are torn down explicitly before the screen itself is
            // destroyed.
            m_screen.DestroyMinimap();
            m_screen.DestroySwapAnimation();
            Destroyable.Destroy(m_screen);
            DestroyArrowScreen();
        }

        public override void Pause()
        {
            Show(false);
        }

        public override void Resume()
        {
            Show(true);
        }

        public override void Show(bool show)
        {
            m_screen.SetVisible(show);
            
            // In STATE_OS, for example, the room stays visible but the arrows and minimap are
            // hidden, because the task is registered there without it being its own state.
            if (m_state == TaskManager.CurrentState)
            {
                SetArrowVisible(show);
                m_screen.SetMinimap(show);
            }
            else
            {
                SetArrowVisible(false);
                m_screen.SetMinimap(false);
            }
        }

        public override void Update(float deltaTime)
        {
            UpdateArrowAnimation(deltaTime);
        }

        public void SetNewChapter(string chapter)
        {
            MapData mapData = Services.Get<DataManager>().GetDataType<MapDataType>().GetData(chapter);
            if (mapData == null)
                return;

            // InitialDirection is parsed by name into Direction, and Enum.Parse throws if the text
            // is not a Direction member. A chapter with no map data returns early and keeps the
            // old chapter.
            Direction direction = (Direction)System.Enum.Parse(typeof(Direction), mapData.InitialDirection);
            SetChapter(chapter);
            // Calls the direction handler directly rather than sending EVENT_SET_DIRECTION.
            OnSetDirection(null, direction);
        }

        public void SetChapter(string chapter)
        {
            m_screen.SetChapter(chapter);
        }

        public void TriggerFlash(string dialogKey)
        {
            SetArrowVisible(false);
            m_screen.TriggerFlash(dialogKey);
        }

        private void CreateArrowScreen()
        {
            m_leftArrow = new ArrowScreen(5);
            // Each arrow is parented under its named anchor in the background root, then reset to
            // zero position and unit scale so that it sits exactly on that anchor.
            m_leftArrow.Root.transform.SetParent(GameObjectUtils.FindChild(m_screen.Root, "LeftArrow").transform);
            m_leftArrow.Root.transform.localPosition = Vector3.zero;
            m_leftArrow.Root.transform.localScale = Vector3.one;

            m_rightArrow = new ArrowScreen(5);
            m_rightArrow.Root.transform.SetParent(GameObjectUtils.FindChild(m_screen.Root, "RightArrow").transform);
            m_rightArrow.Root.transform.localPosition = Vector3.zero;
            m_rightArrow.Root.transform.localScale = Vector3.one;

            // The right arrow is the same arrow screen turned 180 degrees.
            m_rightArrow.SetAngle(180.0f);
        }

        private void SetArrowVisible(bool visible)
        {
            m_leftArrow.Visible = visible;
            m_rightArrow.Visible = visible;
        }

        private void DestroyArrowScreen()
        {
            Destroyable.Destroy(m_leftArrow);
            Destroyable.Destroy(m_rightArrow);
        }

        private void UpdateArrowAnimation(float deltaTime)
        {
            m_leftArrow.Update(deltaTime);
            m_rightArrow.Update(deltaTime);
        }

        private EventResult OnSwapLeft(string eventName, object eventData)
        {
            // Swaps are ignored whenever another state is current, such as a dialog or option view
            // over the background.
            if (m_state != TaskManager.CurrentState)
                return null;

            m_screen.SwapLeft();
            return null;
        }

        private EventResult OnSwapRight(string eventName, object eventData)
        {
            if (m_state != TaskManager.CurrentState)
                return null;

            m_screen.SwapRight();
            return null;
        }

        private EventResult OnSetDirection(string eventName, object eventData)
        {
            m_screen.SetDirection((Direction)eventData);
            return null;
        }

        private EventResult OnSetSwitch(string eventName, object eventData)
        {
            m_screen.SetSwitch((bool)eventData);
            return null;
        }

        private EventResult OnSetOS(string eventName, object eventData)
        {
            // Entering OS mode hides the arrows at once; MainGameState handles the same event by
            // switching to STATE_OS.
            SetArrowVisible(false);
            return null;
        }

        private EventResult OnTriggerBlack(string eventName, object eventData)
        {
            m_screen.TriggerBlack();
            return null;
        }

        private EventResult OnTriggerWhite(string eventName, object eventData)
        {
            m_screen.TriggerWhite();
            return null;
        }

        private EventResult OnCloseFlashImage(string eventName, object eventData)
        {
            m_screen.CloseFlashImage();
            return null;
        }
    }
}
