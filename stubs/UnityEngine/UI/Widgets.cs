// Part of the stand-in for the Unity engine: the UI components (GraphicRaycaster, Image, RawImage, Text, Button, Toggle, Slider, ScrollRect).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Imitates Unity's UI components only in their values and click handling; nothing is drawn or
    /// laid out beyond sizeDelta.
    /// </summary>
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public abstract class MaskableGraphic : Graphic { }

    // What lets the EventSystem's taps reach a canvas's objects (Player.Click asks for it).
    public class GraphicRaycaster : UIBehaviour { }

    public class Image : MaskableGraphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp(value, 0f, 1f); }

        // The size of the sprite (a blank one has none).
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public virtual bool IsInteractable() => interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        bool on = true;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        float v, max = 1f;
        public float maxValue { get => max; set { max = value; this.value = v; } }
        /// <summary>
        /// Clamps to 0 and maxValue, since there is no minValue, and fires no change event, unlike
        /// Unity's Slider, which clamps to minValue and invokes onValueChanged.
        /// </summary>
        public float value { get => v; set => v = Mathf.Clamp(value, 0f, max); }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }
}
