// Stand-in for Unity UI (UnityEngine.UI): graphics, slider and button as state holders with their events.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Nothing renders or takes input, so a Button's onClick runs only when invoked from code, and
    /// interactable affects nothing.
    /// </summary>
    public class Graphic : Behaviour { public Color color = new Color(1, 1, 1, 1); }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public bool preserveAspect;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic { public string text = ""; }

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float min, max = 1, val;
        bool whole;

        public float minValue { get => min; set { min = value; Set(val); } }
        public float maxValue { get => max; set { max = value; Set(val); } }
        public bool wholeNumbers { get => whole; set { whole = value; Set(val); } }
        public float value { get => val; set => Set(value); }

        void Set(float input)
        {
            float v = input < min ? min : input > max ? max : input;
            if (whole) v = MathF.Round(v);
            if (v == val) return;
            val = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
