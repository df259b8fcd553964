// Stand-in for the game engine's UI components (UnityEngine.UI), pointer events
// (UnityEngine.EventSystems) and UI events (UnityEngine.Events). Nothing is drawn; the state is kept.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        /// <summary>The alpha that the last CrossFadeAlpha faded toward.</summary>
        public float crossFadeAlpha { get; private set; } = 1f;
        /// <summary>
        /// Only records the target alpha, at once, ignoring duration and ignoreTimeScale; Unity's
        /// CrossFadeAlpha tweens the canvas renderer's alpha over the duration. In neither case
        /// does color change.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => crossFadeAlpha = alpha;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        /// <summary>
        /// Does nothing here; Unity's SetNativeSize resizes the rect to the sprite's own pixel
        /// size.
        /// </summary>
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
        public class ToggleEvent : UnityEvent<bool> { }
        // Listeners added at run time are not copied by Instantiate.
        public readonly ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        /// <summary>Raises onValueChanged when the value changes.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue, maxValue = 1f;
        /// <summary>
        /// Setting value only clamps it to minValue..maxValue; Unity's Slider also raises
        /// onValueChanged when the value changes.
        /// </summary>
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

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        event UnityAction<T0> listeners;
        public void AddListener(UnityAction<T0> call) => listeners += call;
        public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
    }
}
