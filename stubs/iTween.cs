// A small replacement of the iTween tweening library, written for this project: each call adds an iTween component to its target, which animates it in Update.
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class iTween : MonoBehaviour
{
    private enum Property { Scale, Position, Rotation }
    private enum Mode { To, From, By, Shake }

    private Property property;
    private Mode mode;
    private string tweenName, easeType, loopType, onComplete;
    private GameObject onCompleteTarget;
    private bool hasOnCompleteTarget;
    private object onCompleteParams;
    private Vector3 value, from, to;
    private Quaternion startRotation;
    private float time, delay, speed, elapsed;
    private bool isLocal, ignoreTimeScale, orientToPath, started, paused, stopped;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        // Odd-length arguments are accepted here and the trailing key is dropped, for example
        // ("time", 1f, "delay") gives only time. iTween logs an error and returns null instead.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Property.Scale, Mode.To, "scale"); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Property.Scale, Mode.From, "scale"); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Property.Position, Mode.To, "position"); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Property.Position, Mode.From, "position"); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Property.Position, Mode.Shake, "amount"); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Property.Rotation, Mode.Shake, "amount"); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Property.Rotation, Mode.By, "amount"); }
    public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Property.Rotation, Mode.From, "rotation"); }

    public static void Pause(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.paused = true;
        }
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.paused = false;
        }
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (tween.tweenName == name)
            {
                tween.Stop();
            }
        }
    }

    private static void Launch(GameObject target, Hashtable args, Property property, Mode mode, string valueKey)
    {
        var keys = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            keys[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }

        iTween tween = target.AddComponent<iTween>();
        tween.property = property;
        tween.mode = mode;
        tween.tweenName = keys["name"] as string;
        // Only a Vector3 stored under this key is read. iTween also takes a Transform or separate
        // x, y and z keys, and in this stub those leave the value at zero.
        tween.value = keys[valueKey] is Vector3 v ? v : Vector3.zero;
        tween.time = ToFloat(keys["time"], 1f);
        tween.delay = ToFloat(keys["delay"], 0f);
        tween.speed = ToFloat(keys["speed"], 0f);
        tween.easeType = (keys["easetype"] ?? "easeOutExpo").ToString().ToLowerInvariant();
        tween.loopType = (keys["looptype"] ?? "none").ToString().ToLowerInvariant();
        tween.isLocal = keys["islocal"] is bool local && local;
        tween.ignoreTimeScale = keys["ignoretimescale"] is bool ignore && ignore;
        tween.orientToPath = keys["orienttopath"] is bool orient && orient;
        tween.onComplete = keys["oncomplete"] as string;
        tween.hasOnCompleteTarget = keys["oncompletetarget"] is GameObject;
        tween.onCompleteTarget = keys["oncompletetarget"] as GameObject;
        tween.onCompleteParams = keys["oncompleteparams"];

        if (mode == Mode.From)
        {
            // Jumps to the given value now and tweens back to where the object was.
            tween.StopOthers();
            tween.to = tween.Get();
            tween.from = tween.value;
            tween.Set(tween.from);
        }
    }

    private static float ToFloat(object value, float fallback)
    {
        return value == null ? fallback : Convert.ToSingle(value);
    }

    private void Update()
    {
        if (stopped || paused)
        {
            return;
        }
        float deltaTime = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!started)
        {
            delay -= deltaTime;
            if (delay > 0f)
            {
                return;
            }
            Begin();
        }

        elapsed += deltaTime;
        float ratio = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(ratio);
        if (ratio < 1f)
        {
            return;
        }

        if (loopType == "pingpong" || loopType == "loop")
        {
            elapsed = 0f;
            if (loopType == "pingpong" && mode != Mode.Shake)
            {
                (from, to) = (to, from);
            }
            return;
        }
        Stop();
        if (string.IsNullOrEmpty(onComplete) || (hasOnCompleteTarget && onCompleteTarget == null))
        {
            return;
        }
        GameObject receiver = hasOnCompleteTarget ? onCompleteTarget : gameObject;
        if (onCompleteParams != null)
        {
            receiver.SendMessage(onComplete, onCompleteParams);
        }
        else
        {
            receiver.SendMessage(onComplete);
        }
    }

    private void Begin()
    {
        started = true;
        StopOthers();
        startRotation = transform.localRotation;
        if (mode != Mode.From)
        {
            from = Get();
        }
        if (mode == Mode.To)
        {
            to = value;
        }
        else if (mode == Mode.By)
        {
            to = from + value * 360f;
        }
        if (speed > 0f && mode != Mode.Shake)
        {
            time = Vector3.Distance(from, to) / speed;
        }
    }

    private void Apply(float ratio)
    {
        if (mode != Mode.Shake)
        {
            Set(from + (to - from) * Ease(ratio));
        }
        else if (ratio < 1f)
        {
            // Random offsets within the amount, shrinking to nothing by the end.
            Vector3 offset = new Vector3(Random.Range(-value.x, value.x), Random.Range(-value.y, value.y), Random.Range(-value.z, value.z));
            Set(from + offset * (1f - ratio));
        }
        else
        {
            Set(from);
            if (orientToPath)
            {
                transform.localRotation = startRotation;
            }
        }
    }

    // Only one tween at a time drives a property of an object: the newest stops the running ones.
    private void StopOthers()
    {
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.started && other.property == property)
            {
                other.Stop();
            }
        }
    }

    private void Stop()
    {
        stopped = true;
        Destroy(this);
    }

    private Vector3 Get()
    {
        switch (property)
        {
            case Property.Scale:
                return transform.localScale;
            case Property.Position:
                return isLocal ? transform.localPosition : transform.position;
            default:
                return isLocal ? transform.localEulerAngles : transform.eulerAngles;
        }
    }

    private void Set(Vector3 v)
    {
        switch (property)
        {
            case Property.Scale:
                transform.localScale = v;
                break;
            case Property.Position:
                Vector3 before = transform.position;
                if (isLocal)
                {
                    transform.localPosition = v;
                }
                else
                {
                    transform.position = v;
                }
                Vector3 motion = transform.position - before;
                if (orientToPath && motion.sqrMagnitude > 1e-10f)
                {
                    transform.LookAt(transform.position + motion);
                }
                break;
            default:
                if (isLocal)
                {
                    transform.localEulerAngles = v;
                }
                else
                {
                    transform.eulerAngles = v;
                }
                break;
        }
    }

    private float Ease(float t)
    {
        switch (easeType)
        {
            case "linear":
                return t;
            case "easeinquad":
                return t * t;
            case "easeoutquad":
                return t * (2f - t);
            case "easeinoutquad":
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case "easeoutexpo":
                return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
            case "easeinbounce":
                return 1f - BounceOut(1f - t);
            case "easeoutbounce":
                return BounceOut(t);
            case "easeinoutbounce":
                return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
            // Any name not listed animates linearly in this stub. iTween has further curves, such
            // as spring and the elastic eases.
            default:
                return t;
        }
    }

    private static float BounceOut(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1f / d)
        {
            return n * t * t;
        }
        if (t < 2f / d)
        {
            t -= 1.5f / d;
            return n * t * t + 0.75f;
        }
        if (t < 2.5f / d)
        {
            t -= 2.25f / d;
            return n * t * t + 0.9375f;
        }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }
}
