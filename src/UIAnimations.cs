using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu and HUD tweens on iTween. Ease and loop types are iTween's names, as EaseTypes and
/// LoopTypes give them with ToString().
/// </summary>
public class UIAnimations : MonoBehaviour
{
    /// <summary>
    /// Scales obj_ from its current scale to scale_ over time_ seconds, after delay_ seconds.
    /// </summary>
    public void ScaleTo(GameObject obj_, Vector3 scale_, float time_, float delay_, string easeType_, string loopType_)
    {
        iTween.ScaleTo(obj_, iTween.Hash("scale", scale_,
                                         "time", time_,
                                         "delay", delay_,
                                         "easetype", easeType_,
                                         "looptype", loopType_));
    }

    /// <summary>
    /// Scales obj_ to scale_ over time_ seconds, then sends onComplete_ to onCompleteTarget_ with
    /// onCompleteParams_. Params null, empty or "void" call the method with no parameter.
    /// </summary>
    public void ScaleToOnComplete(GameObject obj_, Vector3 scale_, float time_, string onComplete_, GameObject onCompleteTarget_, object onCompleteParams_, string easeType_, string loopType_)
    {
        List<object> args = new List<object>
        {
            "scale", scale_,
            "time", time_,
            "easetype", easeType_,
            "looptype", loopType_,
            "oncomplete", onComplete_,
            "oncompletetarget", onCompleteTarget_,
        };

        string paramsText = onCompleteParams_ as string;
        if (onCompleteParams_ != null && paramsText != "" && paramsText != "void")
        {
            args.Add("oncompleteparams");
            args.Add(onCompleteParams_);
        }

        iTween.ScaleTo(obj_, iTween.Hash(args.ToArray()));
    }

    /// <summary>
    /// Sets obj_ to scale_ and scales it back to the scale it had over time_ seconds, after
    /// delay_ seconds.
    /// </summary>
    public void ScaleFrom(GameObject obj_, Vector3 scale_, float time_, float delay_, string easeType_, string loopType_)
    {
        iTween.ScaleFrom(obj_, iTween.Hash("scale", scale_,
                                           "time", time_,
                                           "delay", delay_,
                                           "easetype", easeType_,
                                           "looptype", loopType_));
    }

    /// <summary>
    /// Puts obj_ at position_ (local to its parent when isLocal_) and moves it back to where it
    /// was over time_ seconds.
    /// </summary>
    public void MoveFrom(GameObject obj_, Vector3 position_, float time_, string easeType_, string loopType_, bool isLocal_)
    {
        iTween.MoveFrom(obj_, iTween.Hash("position", position_,
                                          "time", time_,
                                          "easetype", easeType_,
                                          "looptype", loopType_,
                                          "islocal", isLocal_));
    }
}
