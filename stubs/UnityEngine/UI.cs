// Stand-in for UnityEngine.UI (uGUI): graphics, text, selectables, scroll views and layout components as plain state.
// Nothing is drawn or laid out; Button.Press and Toggle.Press stand in for a click (the host may send them by name).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

        public virtual void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = sprite.textureRect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        string textValue = "";
        readonly TextGenerator generator = new TextGenerator();

        public virtual string text { get { return textValue; } set { textValue = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; } = HorizontalWrapMode.Wrap;
        public VerticalWrapMode verticalOverflow { get; set; } = VerticalWrapMode.Truncate;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public TextGenerator cachedTextGenerator { get { return generator; } }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings
            {
                generationExtents = extents, fontSize = fontSize, lineSpacing = lineSpacing, horizontalOverflow = horizontalOverflow
            };
        }

        // Measured with the stand-in's fixed glyph size (see TextGenerator): unbounded width, wrapped height.
        public virtual float preferredWidth
        {
            get
            {
                var g = new TextGenerator();
                g.Populate(textValue, GetGenerationSettings(Vector2.zero));
                return g.width;
            }
        }

        public virtual float preferredHeight
        {
            get
            {
                var g = new TextGenerator();
                g.Populate(textValue, GetGenerationSettings(new Vector2(rectTransform.rect.width, 0f)));
                return g.height;
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }

        protected override void Awake()
        {
            // A prefab wires the graphic a selectable tints; a blank placeholder's is a blank Image.
            if (targetGraphic == null) targetGraphic = GetComponent<Graphic>() ?? (gameObject.placeholder ? GetComponent<Image>() : null);
        }

        protected bool CanPress() { return isActiveAndEnabled && interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // Stand-in member: what a click on an active, interactable button does.
        public void Press()
        {
            if (CanPress()) onClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData) { Press(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();
        // Toggles a prefab wires as one array are one ToggleGroup (set by Prefabs.Fill): turning one on turns the others off.
        internal Toggle[] group;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (on && group != null) foreach (Toggle other in group) if (other != this) other.isOn = false;
                onValueChanged.Invoke(on);
            }
        }

        // Stand-in member: what a click on an active, interactable toggle does (in a group, an on toggle stays on).
        public void Press()
        {
            if (CanPress() && !(on && group != null)) isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData) { Press(); }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float current;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class ScrollRect : UIBehaviour, IDragHandler
    {
        float vertical = 1f;
        RectTransform contentValue;

        // A prefab wires its scroll view's content to a child; a blank placeholder's gets a blank child.
        public RectTransform content
        {
            get
            {
                if (contentValue == null && gameObject.placeholder)
                {
                    var go = new GameObject("Content", default(SceneManagement.Scene)) { placeholder = true };
                    go.transform.SetParent(transform, false);
                    contentValue = (RectTransform)go.transform;
                }
                return contentValue;
            }
            set { contentValue = value; }
        }

        public RectTransform viewport { get; set; }

        // 1 is the top, 0 the bottom; kept within the scroll range, as a clamped scroll view settles.
        public float verticalNormalizedPosition { get { return vertical; } set { vertical = Mathf.Clamp01(value); } }

        // Dragging up by the content's overflow height scrolls from the top to the bottom.
        public virtual void OnDrag(PointerEventData eventData)
        {
            float overflow = content == null ? 0f : content.rect.height - ((RectTransform)transform).rect.height;
            if (overflow > 0f) verticalNormalizedPosition -= eventData.delta.y / overflow;
        }
    }

    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
        public bool useGraphicAlpha { get; set; } = true;
    }

    public class Outline : Shadow { }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }

    public class GraphicRaycaster : UIBehaviour { }
}
