// Stand-in for the Unity engine (not rebuilt): UnityEngine.UI components, holding their values (nothing is drawn).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }

        internal float _alpha = 1f;

        public CanvasRenderer canvasRenderer => new CanvasRenderer(this);

        /// <summary>Sets the rendered alpha at once, as nothing is drawn here; color keeps its value as in Unity.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// Setting it fires no change event in this stub, where Unity's Toggle raises
        /// onValueChanged.
        /// </summary>
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Stored as given here; Unity clamps it to the slider's range, which is 0 to 1 by default.
        /// </summary>
        public float value { get; set; }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public Vector2 normalizedPosition { get; set; }

        public float horizontalNormalizedPosition
        {
            get => normalizedPosition.x;
            set => normalizedPosition = new Vector2(value, normalizedPosition.y);
        }
    }

    public abstract class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup { }
}
