// Plain stand-in for Unity's UI and event system, written for this project: graphics keep their colour,
// text and canvas alpha (cross-fades reach their target over frames), sliders clamp, and the event
// system tells a newly selected object OnSelect.
using System.Linq;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasRenderer : Component
    {
        public Color color { get; set; } = Color.white;
        public void SetAlpha(float alpha) { Color c = color; c.a = alpha; color = c; }
        public float GetAlpha() { return color.a; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(CanvasRenderer))]
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        Color fadeFrom, fadeTo;
        float fadeTime, fadeDuration;
        bool fading, fadeUnscaled;

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Color target = canvasRenderer.color;
            target.a = alpha;
            Fade(target, duration, ignoreTimeScale);
        }
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            if (!useAlpha) targetColor.a = canvasRenderer.color.a;
            Fade(targetColor, duration, ignoreTimeScale);
        }
        void Fade(Color target, float duration, bool unscaled)
        {
            fadeFrom = canvasRenderer.color;
            fadeTo = target;
            fadeDuration = duration;
            fadeTime = 0f;
            fadeUnscaled = unscaled;
            fading = true;
            if (duration <= 0f) { canvasRenderer.color = target; fading = false; }
        }
        void Update()
        {
            if (!fading) return;
            fadeTime += fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            canvasRenderer.color = Color.Lerp(fadeFrom, fadeTo, Mathf.Clamp01(fadeTime / fadeDuration));
            if (fadeTime >= fadeDuration) fading = false;
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : Behaviour { }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        float current;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                current = wholeNumbers ? Mathf.Round(v) : v;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface ISelectHandler { void OnSelect(BaseEventData eventData); }
    public interface IPointerEnterHandler { }
    public interface IPointerExitHandler { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current { get { return Object.FindObjectOfType<EventSystem>(); } }
        public GameObject firstSelectedGameObject { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (currentSelectedGameObject == selected) return;
            currentSelectedGameObject = selected;
            var data = new BaseEventData(this);
            if (selected) foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>()) h.OnSelect(data);
        }

        void Start()
        {
            if (firstSelectedGameObject != null) SetSelectedGameObject(firstSelectedGameObject);
        }
    }
}
