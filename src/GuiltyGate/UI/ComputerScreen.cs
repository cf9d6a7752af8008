/*
 * Loads the screen named by the item's Resource field, and on Next sends the item's trigger item,
 * or if that is empty its trigger dialog, doing nothing when both are empty.
 */
namespace GuiltyGate.UI
{
    using SybeVo.UI;
    using SybeVo.Utils;
    using SybeVo.Event;
    using GuiltyGate.Data;
    using UnityEngine;
    using SybeVo;

    public class ComputerScreen : ScreenBase
    {
        private ItemData m_item = null;

        public ComputerScreen(string key)
        {
            this.m_item = Services.Get<DataManager>().GetDataType<ItemDataType>().GetData(key);

            LoadScreen(this.m_item.Resource);

            EventListener.Get(Root.FindChild("NextButton")).onClick = OnItemFinished;
        }

        private void OnItemFinished(GameObject button)
        {
            // The same precedence as the other item screens applies: an item trigger wins over a
            // dialog trigger.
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
