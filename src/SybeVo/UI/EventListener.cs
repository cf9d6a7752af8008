/*
 * Forwards pointer events on one GameObject to delegate fields. The EventSystem calls the handler
 * methods, and each passes the GameObject to its delegate if one is set, adding the screen
 * position for a press. Get adds the component only if it is absent, so every caller shares one
 * instance per GameObject, and assigning a field replaces whatever delegate was there before.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SybeVo.UI
{
    /// <summary>
    /// Hands the pointer's click, press, entry and exit on its GameObject to the delegates set on it.
    /// </summary>
    public class EventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public delegate void VoidDelegate(GameObject go);
        public delegate void VectorDelegate(GameObject go, Vector2 position);

        /// <summary>
        /// Public fields rather than events, so += chains delegates and = replaces them.
        /// </summary>
        public VoidDelegate onClick;
        public VectorDelegate onDown;
        public VoidDelegate onEnter;
        public VoidDelegate onExit;

        public static EventListener Get(GameObject go)
        {
            EventListener listener = go.GetComponent<EventListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventListener>();
            }
            return listener;
        }

        /// <summary>
        /// Called only when the scene has an EventSystem and a raycaster that can hit this object.
        /// </summary>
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
                // eventData.position is in screen pixels, the space
                // GameObjectUtils.InputToWorldPosition takes.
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

        public void OnPointerExit(PointerEventData eventData)
        {
            if (onExit != null)
            {
                onExit(gameObject);
            }
        }
    }
}
