// A small replacement of the LeanTween tweening library, written for this project: tweens advance every frame from a hidden runner object.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal GameObject owner;
    internal Object target;
    internal float time, delay, elapsed;
    internal bool started, useUnscaledTime;
    internal AnimationCurve curve;
    internal System.Action onComplete;
    internal System.Action begin;
    internal System.Action<float> apply;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setEase(AnimationCurve easeCurve)
    {
        curve = easeCurve;
        return this;
    }

    public LTDescr setOnComplete(System.Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        useUnscaledTime = useUnScaledTime;
        return this;
    }

    // Advances by one frame; true once the tween has finished.
    internal bool Advance()
    {
        float deltaTime = useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!started)
        {
            delay -= deltaTime;
            if (delay > 0f)
            {
                return false;
            }
            started = true;
            begin();
        }
        elapsed += deltaTime;
        float ratio = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        apply(curve != null && curve.length > 0 ? curve.Evaluate(ratio) : ratio);
        return ratio >= 1f;
    }
}

public static class LeanTween
{
    /// <summary>
    /// Each call creates a new LTDescr, and this list has no size limit. LeanTween itself reuses
    /// descriptors from a fixed-size pool, so a descriptor kept after its tween ends can be reused
    /// there, but never here.
    /// </summary>
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static LeanTweenRunner runner;

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(rectTrans, rectTrans.gameObject, time, () => from = rectTrans.localPosition, t => rectTrans.localPosition = from + (to - from) * t);
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        Vector3 from = Vector3.one;
        return Add(rectTrans, rectTrans.gameObject, time, () => from = rectTrans.localScale, t => rectTrans.localScale = from + (to - from) * t);
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        float from = 0f;
        return Add(canvasGroup, canvasGroup.gameObject, time, () => from = canvasGroup.alpha, t => canvasGroup.alpha = from + (to - from) * t);
    }

    // Tweens the colour of the UI Graphic (Image, Text) on the RectTransform's object.
    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        Graphic graphic = rectTrans.GetComponent<Graphic>();
        Color from = to;
        return Add(graphic, rectTrans.gameObject, time, () => from = graphic.color, t => graphic.color = from + (to - from) * t);
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(tween => tween.owner == gameObject);
    }

    private static LTDescr Add(Object target, GameObject owner, float time, System.Action begin, System.Action<float> apply)
    {
        if (runner == null)
        {
            var runnerObject = new GameObject("~LeanTween");
            Object.DontDestroyOnLoad(runnerObject);
            runner = runnerObject.AddComponent<LeanTweenRunner>();
        }
        var tween = new LTDescr { target = target, owner = owner, time = time, begin = begin, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    internal static void Advance()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween))
            {
                continue;
            }
            if (tween.target == null || tween.owner == null)
            {
                tweens.Remove(tween);
            }
            else if (tween.Advance())
            {
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }
}

// Drives every LeanTween tween from its Update; lives on the hidden runner object.
public class LeanTweenRunner : MonoBehaviour
{
    private void Update()
    {
        LeanTween.Advance();
    }
}
