// Stand-in for the iTween tweening plug-in (Pixelplacement's iTween): ScaleTo and Stop, the only
// calls src makes. Each ScaleTo puts an iTween component on the target that eases its localScale
// over time on the engine stand-in's frame loop (delay, ease type, loop type); iTween is not
// available here.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>Easing curves, as named in iTween's arguments.</summary>
    public enum EaseType
    {
        easeOutExpo,
        easeInOutExpo,
        linear,
    }

    /// <summary>What happens when a tween reaches its end.</summary>
    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    /// <summary>
    /// Scales the GameObject to the given localScale over time seconds (ease out expo, no delay).
    /// </summary>
    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Hashtable args = new Hashtable();
        args.Add("scale", scale);
        args.Add("time", time);
        ScaleTo(target, args);
    }

    /// <summary>
    /// Scales the GameObject with named arguments: "scale" (Vector3 or Transform) or "x"/"y"/"z",
    /// "time" (seconds, default 1), "delay" (seconds), "easeType" (EaseType or its name) and
    /// "loopType" (LoopType or its name).
    /// </summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        if (target == null)
        {
            return;
        }
        Vector3 from = target.transform.localScale;
        Vector3 to = from;
        if (args.Contains("scale"))
        {
            object s = args["scale"];
            if (s is Transform)
            {
                to = ((Transform)s).localScale;
            }
            else
            {
                to = (Vector3)s;
            }
        }
        else
        {
            if (args.Contains("x")) to.x = ToFloat(args["x"]);
            if (args.Contains("y")) to.y = ToFloat(args["y"]);
            if (args.Contains("z")) to.z = ToFloat(args["z"]);
        }

        iTween tween = target.AddComponent<iTween>();
        tween.to = to;
        tween.time = args.Contains("time") ? ToFloat(args["time"]) : 1f;
        tween.delay = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
        tween.easeType = args.Contains("easeType") ? ToEnum<EaseType>(args["easeType"]) : EaseType.easeOutExpo;
        tween.loopType = args.Contains("loopType") ? ToEnum<LoopType>(args["loopType"]) : LoopType.none;
    }

    /// <summary>Stops and removes every iTween running on the GameObject.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.stopped = true;
            Destroy(tween);
        }
    }

    Vector3 from;
    Vector3 to;
    float time;
    float delay;
    EaseType easeType;
    LoopType loopType;
    float elapsed;
    bool started;
    bool stopped;
    bool reverse;

    void Update()
    {
        if (stopped)
        {
            return;
        }
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            if (delay > 0f)
            {
                return;
            }
        }
        if (!started)
        {
            // The start value is taken when the tween begins, after its delay.
            started = true;
            from = transform.localScale;
            elapsed = 0f;
        }
        else
        {
            elapsed += Time.deltaTime;
        }

        float ratio = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        float eased = Evaluate(easeType, reverse ? 1f - ratio : ratio);
        transform.localScale = from + (to - from) * eased;

        if (ratio >= 1f)
        {
            switch (loopType)
            {
                case LoopType.loop:
                    elapsed = 0f;
                    break;
                case LoopType.pingPong:
                    elapsed = 0f;
                    reverse = !reverse;
                    break;
                default:
                    stopped = true;
                    Destroy(this);
                    break;
            }
        }
    }

    static float Evaluate(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.linear:
                return t;
            case EaseType.easeInOutExpo:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
            default:
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
        }
    }

    static float ToFloat(object o)
    {
        return Convert.ToSingle(o);
    }

    static T ToEnum<T>(object o) where T : struct
    {
        if (o is T)
        {
            return (T)o;
        }
        return (T)Enum.Parse(typeof(T), o.ToString(), true);
    }
}
