// Stand-in for UnityEngine.UI (Button, Slider, Image, Text), TMPro (TMP_Text, TextMeshProUGUI) and
// UnityEngine.EventSystems (EventSystem): the values they hold; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>From 0 to 1; onValueChanged fires only when the value changes.</summary>
    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return current; }
            set
            {
                var clamped = Mathf.Clamp(value, 0, 1);
                if (clamped != current)
                {
                    current = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }

        public float normalizedValue { get { return current; } }
    }

    public class Image : Behaviour
    {
        public Sprite sprite, overrideSprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace TMPro
{
    using UnityEngine;

    public abstract class TMP_Text : Behaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
    }
}
