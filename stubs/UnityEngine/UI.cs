// Stand-in for the Unity engine (not Unity itself): the UI elements the game's scripts use. Nothing
// is drawn; each keeps its state, and taps reach a Button's onClick through the host.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        /// <summary>Moves canvasRenderer's alpha to alpha over duration, in real or scaled time.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.Fade(alpha, duration, ignoreTimeScale);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public float lineSpacing = 1;
    }

    public class Slider : Behaviour
    {
        float sliderValue;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>From 0 to 1; a change calls onValueChanged, as Unity's does.</summary>
        public float value
        {
            get { return sliderValue; }
            set
            {
                float clamped = Mathf.Clamp(value, 0, 1);
                if (clamped == sliderValue)
                    return;
                sliderValue = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
