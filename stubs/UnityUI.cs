// Plain stand-in for Unity's UI and event system, written for this project: graphics keep their colour,
// text and canvas alpha (cross-fades reach their target over frames), sliders clamp, and the event
// system tells a newly selected object OnSelect, moves the selection with the Horizontal and Vertical axes
// and clicks the selected button on Submit.
using System.Collections.Generic;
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

    public class Button : Selectable
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public float value
        {
            get { return current; }
            // Unity's Slider re-clamps its value when minValue, maxValue or wholeNumbers change
            // and raises onValueChanged. This stub does neither: the bounds and rounding apply
            // only when the value is set.
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                current = wholeNumbers ? Mathf.Round(v) : v;
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.UI;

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
        /// <summary>
        /// In this stub every read searches the scene for an EventSystem. Unity instead keeps a
        /// list of the enabled event systems and returns from that list.
        /// </summary>
        public static EventSystem current { get { return Object.FindObjectOfType<EventSystem>(); } }
        public GameObject firstSelectedGameObject { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// Only the newly selected object is told OnSelect in this stub. Unity's EventSystem also
        /// sends OnDeselect to the object that loses the selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (currentSelectedGameObject == selected) return;
            currentSelectedGameObject = selected;
            var data = new BaseEventData(this);
            if (selected) foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>()) h.OnSelect(data);
        }

        bool moving;

        void Start()
        {
            if (firstSelectedGameObject != null) SetSelectedGameObject(firstSelectedGameObject);
        }

        /// <summary>A direction that starts moves the selection once; Submit clicks the selected button.</summary>
        void Update()
        {
            var move = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
            bool started = move != Vector2.zero && !moving;
            moving = move != Vector2.zero;
            GameObject selected = currentSelectedGameObject;
            if (!selected || !selected.activeInHierarchy) return;
            if (started)
            {
                Vector3 direction = Mathf.Abs(move.x) > Mathf.Abs(move.y) ? new Vector3(System.Math.Sign(move.x), 0, 0) : new Vector3(0, System.Math.Sign(move.y), 0);
                Selectable next = Nearest(selected.transform.position, direction);
                if (next != null) SetSelectedGameObject(next.gameObject);
            }
            else if (Input.SubmitDown)
            {
                Button button = selected.GetComponent<Button>();
                // In Unity a button that is not interactable ignores Submit. This stub has no
                // interactable flag, so only enabled and the object being active count.
                if (button != null && button.enabled) button.onClick.Invoke();
            }
        }

        /// <summary>The active, enabled Selectable (as FindObjectsOfType finds them) that lies closest along the direction, off-axis ones counting as farther.</summary>
        static Selectable Nearest(Vector3 from, Vector3 direction)
        {
            Selectable best = null;
            float bestDistance = float.MaxValue;
            foreach (Selectable s in Object.FindObjectsOfType<Selectable>())
            {
                Vector3 offset = s.transform.position - from;
                float along = Vector3.Dot(offset, direction);
                if (along <= 0.001f) continue;
                float distance = offset.sqrMagnitude / along;
                if (distance < bestDistance) { best = s; bestDistance = distance; }
            }
            return best;
        }
    }
}
