using UnityEngine;
using UnityEngine.EventSystems;

namespace SybeVo.UI
{
    /// <summary>
    /// Hands the pointer's click, press and entry on its GameObject to the delegates set on it.
    /// </summary>
    public class EventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler
    {
        public delegate void VoidDelegate(GameObject go);
        public delegate void VectorDelegate(GameObject go, Vector2 position);

        public VoidDelegate onClick;
        public VectorDelegate onDown;
        public VoidDelegate onEnter;

        public static EventListener Get(GameObject go)
        {
            EventListener listener = go.GetComponent<EventListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventListener>();
            }
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
            {
                onClick(gameObject);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onDown != null)
            {
                onDown(gameObject, eventData.position);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (onEnter != null)
            {
                onEnter(gameObject);
            }
        }
    }
}
