// Stand-in for Unity's UI components (UnityEngine.UI), written from what the game calls. They
// keep their values; Button and Toggle answer clicks delivered by Engine.Click.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1;
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (enabled && gameObject.activeInHierarchy)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool on = true;

        public ToggleEvent onValueChanged = new ToggleEvent();

        // As in Unity, setting a new value sends onValueChanged.
        public bool isOn
        {
            get
            {
                return on;
            }
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (enabled && gameObject.activeInHierarchy)
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        float current;

        // As in Unity, the value is kept within the default range 0..1.
        public virtual float value
        {
            get
            {
                return current;
            }
            set
            {
                current = System.Math.Clamp(value, 0f, 1f);
            }
        }
    }

    public class ContentSizeFitter : MonoBehaviour
    {
        public virtual void SetLayoutHorizontal()
        {
        }
    }
}
