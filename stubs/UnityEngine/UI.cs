// A plain stand-in of the Unity engine for this project's player: UI components, events and the
// pointer interfaces. Nothing is drawn; the player reads these to show and click objects.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_listeners.Add(call); }
        public void RemoveListener(UnityAction call) { m_listeners.Remove(call); }
        public void RemoveAllListeners() { m_listeners.Clear(); }

        public void Invoke()
        {
            foreach (var call in m_listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_listeners.Remove(call); }
        public void RemoveAllListeners() { m_listeners.Clear(); }

        public void Invoke(T0 arg0)
        {
            foreach (var call in m_listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
        public GameObject pointerEnter;
        public GameObject pointerPress;
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color m_color = Color.white;

        public virtual Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public virtual Texture mainTexture
        {
            // Always null here; Unity's Graphic returns its default white texture.
            get { return null; }
        }

        /// <summary>Nothing is laid out here, so the size stays.</summary>
        public virtual void SetNativeSize()
        {
        }
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
        public Texture texture;

        public override Texture mainTexture
        {
            // Null when no texture is set, where Unity's RawImage falls back to a white texture.
            get { return texture; }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here and a CanvasGroup's interactable is not checked,
            // though Unity's Button checks both.
            if (interactable && isActiveAndEnabled)
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : Events.UnityEvent<float>
        {
        }

        private float m_value;
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>Kept within 0 and 1; a change fires onValueChanged.</summary>
        public float value
        {
            get { return m_value; }
            set
            {
                float clamped = Mathf.Clamp(value, 0, 1);
                if (clamped != m_value)
                {
                    m_value = clamped;
                    m_OnValueChanged.Invoke(clamped);
                }
            }
        }
    }
}
