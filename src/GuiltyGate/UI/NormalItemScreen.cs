/*
 * Shows one item close-up, described by the ItemData looked up by key. It loads the item's prefab,
 * runs the start animation named by StartAnimation on the background, and pulses the text prompt.
 * After the start animation ends, the first TextButton click runs the end animation. It then sends
 * one event, chosen from the trigger item, the trigger dialog or a plain finish.
 */
using UnityEngine.UI;
using UnityEngine;
using SybeVo.Utils;
using SybeVo.UI;
using DG.Tweening;
using SybeVo.Event;
using GuiltyGate.Data;
using SybeVo;

namespace GuiltyGate.UI
{
	/// <summary>
	/// Normal item screen
	/// </summary>
	public class NormalItemScreen : ScreenBase
    {
        private Image m_backgroundImage;
        private Image m_textImage;
        private Tweener m_textTweener;
        /// <summary>
        /// Stays false until OnStartFinished, and goes back to false on the first accepted click.
        /// </summary>
        private bool m_clickable = false;

        private ItemData m_item;

		/// <summary>
		/// Constructor
		/// </summary>
		public NormalItemScreen(string itemKey)
		{
            m_item = Services.Get<DataManager>().GetDataType<ItemDataType>().GetData(itemKey);
			LoadScreen(m_item.Resource);
            m_backgroundImage = GameObjectUtils.GetChildComponent<Image>(Root, "Image");
            m_textImage = GameObjectUtils.GetChildComponent<Image>(Root, "Text");
            OnAnimationStart();
            SetEventListenerOnClick(Root, "TextButton", OnClicked);
		}

        private void OnClicked(GameObject button)
        {
            // Clicks count only once the start animation is done, and only the first one ends the
            // item.
            if(!m_clickable)
            {
                return;
            }
            m_clickable = false;
            OnAnimationEnd();
        }
        
        private void OnAnimationStart()
        {
            switch(m_item.StartAnimation)
            {
                case "ScaleY":
                    // Grows the background's y scale to 1 over 0.5 s, starting from whatever scale
                    // the prefab has.
                    m_backgroundImage.transform.DOScaleY(1, 0.5f).OnComplete(OnStartFinished);
                    break;
                case "RotateY":
                    // Starts at full scale turned 180 degrees on y and rotates back to 0 over 0.5
                    // s.
                    m_backgroundImage.transform.localScale = Vector3.one;
                    m_backgroundImage.transform.localEulerAngles = new Vector3(0, 180, 0);
                    m_backgroundImage.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(OnStartFinished);
                    break;
                default:
                    // An empty or unknown animation name makes the screen clickable at once.
                    OnStartFinished();
                    break;
            }
            m_textImage.color = new Color(1, 1, 1, 0);
            // Yoyo looping with -1 keeps the text pulsing until OnAnimationEnd stops it and fades it
            // out.
            m_textTweener = m_textImage.DOFade(1, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        private void OnStartFinished()
        {
            m_clickable = true;
        }

        private void OnAnimationEnd()
        {
            // The pulse stops so that it does not fight the fade-out below.
            m_textTweener.Pause();
            // With no end animation, the event is sent immediately.
            if(string.IsNullOrEmpty(m_item.EndAnimation))
            {
                OnItemFinished();
                return;
            }

            // FadeOut also fades the background; any other non-empty value fades only the text,
            // and its 1 s fade ends in OnItemFinished.
            if(m_item.EndAnimation == "FadeOut")
            {
                m_backgroundImage.DOFade(0, 1);
            }

            m_textImage.DOFade(0, 1).OnComplete(OnItemFinished);
        }

        private void OnItemFinished()
        {
            // TriggerItem wins over TriggerDialog; with neither set, EVENT_DIALOG_FINISHED is
            // sent.
            if(!string.IsNullOrEmpty(m_item.TriggerItem))
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_ITEM", m_item.TriggerItem);
            }
            else if(!string.IsNullOrEmpty(m_item.TriggerDialog))
            {
                Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", m_item.TriggerDialog);
            }
            else
            {
                Services.Get<EventManager>().SendEvent("EVENT_DIALOG_FINISHED", null);
            }
        }
	}
}
