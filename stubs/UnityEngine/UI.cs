// Stand-in for the Unity engine: UnityEngine.UI (Text, Image, RawImage, Button, Slider; nothing is drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }
    public partial class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }
    public partial class Image : Graphic
    {
        public Sprite sprite { get; set; }
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
    public partial class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public partial class Button : UIBehaviour, IPointerClickHandler
    {
        [Serializable] public partial class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// Only isActiveAndEnabled is checked before onClick fires, unlike Unity's Button, which
        /// also ignores clicks that are not the left button and clicks made while it is not
        /// interactable.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled) onClick.Invoke(); }
    }

    public partial class Slider : UIBehaviour
    {
        float v;
        public float maxValue { get; set; } = 1;
        public float value { get => v; set => v = Mathf.Clamp(value, 0, maxValue); }
    }
}
