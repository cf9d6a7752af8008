/*
 * Shows an item card built from the item data found under the given key, and waits for the player
 * to drag its slider to the end. When that happens the slider is hidden and the image and the card
 * handle fade out over one second. When the card's fade completes, the item's key item is stored,
 * and then at most one follow-up event is sent. An item trigger takes precedence over a dialog
 * trigger.
 */
namespace GuiltyGate.UI
{
    using SybeVo.UI;
    using SybeVo.Utils;
    using SybeVo.Event;
    using UnityEngine.UI;
    using GuiltyGate.Data;
    using UnityEngine;
    using DG.Tweening;
    using SybeVo;

    public class CardScreen : ScreenBase
    {
        private ItemData m_item = null;
        private Slider m_slider = null;
        private Image m_IT = null;
        private Image m_card = null;

        public CardScreen(string key)
        {
            // The key selects the item record, and the record's Resource field decides which
            // screen prefab is loaded.
            this.m_item = Services.Get<DataManager>().GetDataType<ItemDataType>().GetData(key);

            LoadScreen(this.m_item.Resource);

            this.m_IT = Root.GetChildComponent<Image>("Image");
            this.m_card = Root.GetChildComponent<Image>("Handle");
            this.m_slider = Root.GetChildComponent<Slider>("Slider");
            this.m_slider.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnValueChanged(float value)
        {
            // This fires only when the value equals exactly 1, so positions along the way do
            // nothing and the fade starts at that end of the slider.
            if (value == 1)
            {
                OnAnimationPlay();
            }
        }

        private void OnAnimationPlay()
        {
            this.m_slider.gameObject.SetActive(false);

            this.m_IT.DOFade(0, 1f);
            // Only the card's fade carries the completion callback, so the follow-up runs once
            // even though two fades start together.
            this.m_card.DOFade(0, 1f).OnComplete(OnItemFinished);
        }

        private void OnItemFinished()
        {
            // A non-empty KeyItem names the key item that is stored.
            if (!string.IsNullOrEmpty(this.m_item.KeyItem))
            {
                Services.Get<ClientData>().Game.AddKeyItem(this.m_item.KeyItem);
            }

            // If both triggers are empty, nothing more is sent after the key item is stored.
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
