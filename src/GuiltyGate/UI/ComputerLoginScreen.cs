/*
 * Shows the fixed "ComputerLogin" item and scales its background's height to full over half a
 * second. The Next button is ignored until that tween completes. After that it sends the item's
 * trigger item, or, if that is empty, its trigger dialog.
 */
namespace GuiltyGate.UI
{
    using SybeVo.UI;
    using SybeVo.Utils;
    using SybeVo.Event;
    using GuiltyGate.Data;
    using UnityEngine;
    using DG.Tweening;
    using SybeVo;

    public class ComputerLoginScreen : ScreenBase
    {
        private ItemData m_item = null;
        /// <summary>
        /// Starts true so clicks during the opening scale do nothing; only OnAnimationFinished
        /// clears it.
        /// </summary>
        private bool m_isPlaying = true;

        public ComputerLoginScreen()
        {
            this.m_item = Services.Get<DataManager>().GetDataType<ItemDataType>().GetData("ComputerLogin");

            LoadScreen("Item/ComputerLogin");

            Root.FindChild("ScreenBackground").transform.DOScaleY(1f, 0.5f).OnComplete(OnAnimationFinished);

            EventListener.Get(Root.FindChild("NextButton")).onClick = OnItemFinished;
        }

        private void OnAnimationFinished()
        {
            this.m_isPlaying = false;
        }

        private void OnItemFinished(GameObject button)
        {
            if (this.m_isPlaying)
            {
                return;
            }

            // The item trigger takes precedence, and if both triggers are empty the click has no
            // effect.
            if (!string.IsNullOrEmpty(this.m_item.TriggerItem))
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_ITEM", this.m_item.TriggerItem);
                return;
            }
            else if (!string.IsNullOrEmpty(this.m_item.TriggerDialog))
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", this.m_item.TriggerDialog);
                return;
            }
        }
    }
}
