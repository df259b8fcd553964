// Stand-in for the game engine's UI components (UnityEngine.UI) and pointer events
// (UnityEngine.EventSystems). Nothing is drawn; the state is kept.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        /// <summary>The alpha that the last CrossFadeAlpha faded toward.</summary>
        public float crossFadeAlpha { get; private set; } = 1f;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => crossFadeAlpha = alpha;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue, maxValue = 1f;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        /// <summary>0 shows the content's left end, 1 its right end.</summary>
        public float horizontalNormalizedPosition
        {
            get
            {
                float range = ScrollRange();
                return range <= 0 ? 0 : -content.anchoredPosition.x / range;
            }
            set => content.anchoredPosition = new Vector2(-value * ScrollRange(), content.anchoredPosition.y);
        }
        float ScrollRange() => Math.Max(0, content.sizeDelta.x - ((RectTransform)transform).sizeDelta.x);
    }

    public class Shadow : Behaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }
    public class Outline : Shadow { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
