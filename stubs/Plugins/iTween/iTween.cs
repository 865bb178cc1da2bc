// Stand-in for the iTween plug-in's scale tweens (iTween.ScaleTo, iTween.Stop, EaseType, LoopType):
// a component on the target that moves its localScale each frame by the engine loop's delta time;
// the plug-in is not available here.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutExpo,
        easeInOutExpo,
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    // iTween's defaults: one second, no delay, easeOutExpo, no loop
    private const float DefaultTime = 1f;
    private const EaseType DefaultEase = EaseType.easeOutExpo;

    private Vector3 from;
    private Vector3 to;
    private float time = DefaultTime;
    private float delay;
    private EaseType easeType = DefaultEase;
    private LoopType loopType = LoopType.none;
    private float elapsed;
    private bool reverse;
    private bool started;
    private bool stopped;

    /// <summary>Target scale the tween moves toward.</summary>
    public Vector3 target { get { return to; } }

    /// <summary>
    /// Scales target to scale over time seconds.
    /// </summary>
    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Hashtable args = new Hashtable();
        args["scale"] = scale;
        args["time"] = time;
        ScaleTo(target, args);
    }

    /// <summary>
    /// Scales target by the arguments: "scale" (Vector3) or "x"/"y"/"z" for single axes, "time",
    /// "delay", "easeType" (EaseType or its name), "loopType" (LoopType or its name). A new scale
    /// tween replaces one already running on the object.
    /// </summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        if (target == null || args == null)
        {
            return;
        }
        foreach (iTween old in target.GetComponents<iTween>())
        {
            old.StopTween();
        }
        iTween tween = target.AddComponent<iTween>();
        Vector3 current = target.transform.localScale;
        Vector3 goal = current;
        if (args.Contains("scale"))
        {
            object scale = args["scale"];
            goal = scale is Transform ? ((Transform)scale).localScale : (Vector3)scale;
        }
        else
        {
            if (args.Contains("x")) { goal.x = ToFloat(args["x"]); }
            if (args.Contains("y")) { goal.y = ToFloat(args["y"]); }
            if (args.Contains("z")) { goal.z = ToFloat(args["z"]); }
        }
        tween.to = goal;
        if (args.Contains("time")) { tween.time = ToFloat(args["time"]); }
        if (args.Contains("delay")) { tween.delay = ToFloat(args["delay"]); }
        if (args.Contains("easeType")) { tween.easeType = ToEnum(args["easeType"], DefaultEase); }
        if (args.Contains("easetype")) { tween.easeType = ToEnum(args["easetype"], DefaultEase); }
        if (args.Contains("loopType")) { tween.loopType = ToEnum(args["loopType"], LoopType.none); }
        if (args.Contains("looptype")) { tween.loopType = ToEnum(args["looptype"], LoopType.none); }
        // With no delay and no duration the scale is set at once
        if (tween.delay <= 0 && tween.time <= 0)
        {
            target.transform.localScale = goal;
            tween.StopTween();
        }
    }

    /// <summary>
    /// Stops every tween on target; the scale stays where it is.
    /// </summary>
    public static void Stop(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.StopTween();
        }
    }

    private void StopTween()
    {
        stopped = true;
        enabled = false;
        Destroy(this);
    }

    private void Update()
    {
        if (stopped)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        if (!started)
        {
            // The start scale is taken when the delay is over, as iTween does
            started = true;
            from = transform.localScale;
        }
        float t = time <= 0 ? 1f : (elapsed - delay) / time;
        if (t < 1f)
        {
            Apply(t);
            return;
        }
        switch (loopType)
        {
            case LoopType.loop:
                Apply(1f);
                transform.localScale = from;
                elapsed = delay + (elapsed - delay - time);
                break;
            case LoopType.pingPong:
                Apply(1f);
                reverse = !reverse;
                elapsed = delay + (elapsed - delay - time);
                break;
            default:
                Apply(1f);
                StopTween();
                break;
        }
    }

    private void Apply(float t)
    {
        float eased = Ease(easeType, Mathf.Clamp01(t));
        Vector3 a = reverse ? to : from;
        Vector3 b = reverse ? from : to;
        transform.localScale = Vector3.LerpUnclamped(a, b, eased);
    }

    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.linear:
                return t;
            case EaseType.easeOutExpo:
                return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInOutExpo:
                if (t <= 0f) { return 0f; }
                if (t >= 1f) { return 1f; }
                return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
        }
        return t;
    }

    private static float ToFloat(object value)
    {
        return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static T ToEnum<T>(object value, T fallback) where T : struct
    {
        if (value is T)
        {
            return (T)value;
        }
        T parsed;
        if (value != null && Enum.TryParse(value.ToString(), true, out parsed))
        {
            return parsed;
        }
        return fallback;
    }
}
