// Stand-in for DOTween's plug-ins (DG.Tweening.Plugins, DG.Tweening.Plugins.Core): for each value
// type, how a tweener takes its start value, makes its end value relative, and computes and writes
// the value at an eased ratio. DOTween is not available here.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Core
{
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct, IPlugOptions
    {
        internal abstract T2 ConvertToStartValue(TweenerCore<T1, T2, TPlugOptions> t, T1 value);

        /// <summary>endValue = startValue + endValue.</summary>
        internal abstract void SetRelativeEndValue(TweenerCore<T1, T2, TPlugOptions> t);

        internal abstract void SetChangeValue(TweenerCore<T1, T2, TPlugOptions> t);

        /// <summary>Writes the value at the eased ratio; increments is the number of Incremental loops done.</summary>
        internal abstract void EvaluateAndApply(TweenerCore<T1, T2, TPlugOptions> t, float eased, int increments);

        /// <summary>From: the tween starts at its end value and goes back to the current one.</summary>
        internal virtual void SetFrom(TweenerCore<T1, T2, TPlugOptions> t, bool isRelative)
        {
            T2 current = ConvertToStartValue(t, t.getter());
            if (isRelative)
            {
                t.startValue = current;
                SetRelativeEndValue(t);
            }
            t.startValue = t.endValue;
            t.endValue = current;
            SetChangeValue(t);
            EvaluateAndApply(t, 0f, 0);
        }
    }
}

namespace DG.Tweening.Plugins
{
    public class FloatPlugin : ABSTweenPlugin<float, float, FloatOptions>
    {
        internal static readonly FloatPlugin Instance = new FloatPlugin();

        internal override float ConvertToStartValue(TweenerCore<float, float, FloatOptions> t, float value) { return value; }
        internal override void SetRelativeEndValue(TweenerCore<float, float, FloatOptions> t) { t.endValue += t.startValue; }
        internal override void SetChangeValue(TweenerCore<float, float, FloatOptions> t) { t.changeValue = t.endValue - t.startValue; }

        internal override void EvaluateAndApply(TweenerCore<float, float, FloatOptions> t, float eased, int increments)
        {
            float v = t.startValue + t.changeValue * (increments + eased);
            if (t.plugOptions.snapping) v = (float)Math.Round(v);
            t.setter(v);
        }
    }

    public class IntPlugin : ABSTweenPlugin<int, int, NoOptions>
    {
        internal static readonly IntPlugin Instance = new IntPlugin();

        internal override int ConvertToStartValue(TweenerCore<int, int, NoOptions> t, int value) { return value; }
        internal override void SetRelativeEndValue(TweenerCore<int, int, NoOptions> t) { t.endValue += t.startValue; }
        internal override void SetChangeValue(TweenerCore<int, int, NoOptions> t) { t.changeValue = t.endValue - t.startValue; }

        internal override void EvaluateAndApply(TweenerCore<int, int, NoOptions> t, float eased, int increments)
        {
            t.setter((int)Math.Round(t.startValue + t.changeValue * (increments + (double)eased)));
        }
    }

    public class DoublePlugin : ABSTweenPlugin<double, double, NoOptions>
    {
        internal static readonly DoublePlugin Instance = new DoublePlugin();

        internal override double ConvertToStartValue(TweenerCore<double, double, NoOptions> t, double value) { return value; }
        internal override void SetRelativeEndValue(TweenerCore<double, double, NoOptions> t) { t.endValue += t.startValue; }
        internal override void SetChangeValue(TweenerCore<double, double, NoOptions> t) { t.changeValue = t.endValue - t.startValue; }

        internal override void EvaluateAndApply(TweenerCore<double, double, NoOptions> t, float eased, int increments)
        {
            t.setter(t.startValue + t.changeValue * (increments + (double)eased));
        }
    }

    public class Vector2Plugin : ABSTweenPlugin<Vector2, Vector2, VectorOptions>
    {
        internal static readonly Vector2Plugin Instance = new Vector2Plugin();

        internal override Vector2 ConvertToStartValue(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 value) { return value; }

        internal override void SetRelativeEndValue(TweenerCore<Vector2, Vector2, VectorOptions> t) { t.endValue += t.startValue; }

        internal override void SetChangeValue(TweenerCore<Vector2, Vector2, VectorOptions> t)
        {
            Vector2 c = t.endValue - t.startValue;
            AxisConstraint a = t.plugOptions.axisConstraint;
            if (a == AxisConstraint.X) c.y = 0f;
            else if (a == AxisConstraint.Y) c.x = 0f;
            t.changeValue = c;
        }

        internal override void SetFrom(TweenerCore<Vector2, Vector2, VectorOptions> t, bool isRelative)
        {
            Vector2 current = t.getter();
            Vector2 from = isRelative ? current + t.endValue : t.endValue;
            AxisConstraint a = t.plugOptions.axisConstraint;
            if (a == AxisConstraint.X) from.y = current.y;
            else if (a == AxisConstraint.Y) from.x = current.x;
            t.startValue = from;
            t.endValue = current;
            SetChangeValue(t);
            EvaluateAndApply(t, 0f, 0);
        }

        internal override void EvaluateAndApply(TweenerCore<Vector2, Vector2, VectorOptions> t, float eased, int increments)
        {
            Vector2 v = t.startValue + t.changeValue * (increments + eased);
            if (t.plugOptions.snapping)
            {
                v.x = (float)Math.Round(v.x);
                v.y = (float)Math.Round(v.y);
            }
            AxisConstraint a = t.plugOptions.axisConstraint;
            if (a != AxisConstraint.None)
            {
                Vector2 cur = t.getter();
                if (a == AxisConstraint.X) cur.x = v.x;
                else if (a == AxisConstraint.Y) cur.y = v.y;
                v = cur;
            }
            t.setter(v);
        }
    }

    public class Vector3Plugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
    {
        internal static readonly Vector3Plugin Instance = new Vector3Plugin();

        internal override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value) { return value; }

        internal override void SetRelativeEndValue(TweenerCore<Vector3, Vector3, VectorOptions> t) { t.endValue += t.startValue; }

        internal override void SetChangeValue(TweenerCore<Vector3, Vector3, VectorOptions> t)
        {
            Vector3 c = t.endValue - t.startValue;
            AxisConstraint a = t.plugOptions.axisConstraint;
            if (a != AxisConstraint.None)
            {
                if (a != AxisConstraint.X) c.x = 0f;
                if (a != AxisConstraint.Y) c.y = 0f;
                if (a != AxisConstraint.Z) c.z = 0f;
            }
            t.changeValue = c;
        }

        internal override void SetFrom(TweenerCore<Vector3, Vector3, VectorOptions> t, bool isRelative)
        {
            Vector3 current = t.getter();
            Vector3 from = isRelative ? current + t.endValue : t.endValue;
            AxisConstraint a = t.plugOptions.axisConstraint;
            if (a != AxisConstraint.None)
            {
                if (a != AxisConstraint.X) from.x = current.x;
                if (a != AxisConstraint.Y) from.y = current.y;
                if (a != AxisConstraint.Z) from.z = current.z;
            }
            t.startValue = from;
            t.endValue = current;
            SetChangeValue(t);
            EvaluateAndApply(t, 0f, 0);
        }

        internal override void EvaluateAndApply(TweenerCore<Vector3, Vector3, VectorOptions> t, float eased, int increments)
        {
            Vector3 v = t.startValue + t.changeValue * (increments + eased);
            if (t.plugOptions.snapping)
            {
                v.x = (float)Math.Round(v.x);
                v.y = (float)Math.Round(v.y);
                v.z = (float)Math.Round(v.z);
            }
            AxisConstraint a = t.plugOptions.axisConstraint;
            if (a != AxisConstraint.None)
            {
                Vector3 cur = t.getter();
                if (a == AxisConstraint.X) cur.x = v.x;
                else if (a == AxisConstraint.Y) cur.y = v.y;
                else if (a == AxisConstraint.Z) cur.z = v.z;
                v = cur;
            }
            t.setter(v);
        }
    }

    public class Vector4Plugin : ABSTweenPlugin<Vector4, Vector4, VectorOptions>
    {
        internal static readonly Vector4Plugin Instance = new Vector4Plugin();

        internal override Vector4 ConvertToStartValue(TweenerCore<Vector4, Vector4, VectorOptions> t, Vector4 value) { return value; }
        internal override void SetRelativeEndValue(TweenerCore<Vector4, Vector4, VectorOptions> t) { t.endValue += t.startValue; }
        internal override void SetChangeValue(TweenerCore<Vector4, Vector4, VectorOptions> t) { t.changeValue = t.endValue - t.startValue; }

        internal override void EvaluateAndApply(TweenerCore<Vector4, Vector4, VectorOptions> t, float eased, int increments)
        {
            // Snapping and the axis constraint in plugOptions are ignored here, unlike DOTween's
            // Vector4 plug-in, which rounds each component when snapping is on and changes only
            // the constrained axis (X, Y, Z or W).
            t.setter(t.startValue + t.changeValue * (increments + eased));
        }
    }

    public class ColorPlugin : ABSTweenPlugin<Color, Color, ColorOptions>
    {
        internal static readonly ColorPlugin Instance = new ColorPlugin();

        internal override Color ConvertToStartValue(TweenerCore<Color, Color, ColorOptions> t, Color value) { return value; }
        internal override void SetRelativeEndValue(TweenerCore<Color, Color, ColorOptions> t) { t.endValue += t.startValue; }
        internal override void SetChangeValue(TweenerCore<Color, Color, ColorOptions> t) { t.changeValue = t.endValue - t.startValue; }

        internal override void SetFrom(TweenerCore<Color, Color, ColorOptions> t, bool isRelative)
        {
            Color current = t.getter();
            Color from = isRelative ? current + t.endValue : t.endValue;
            if (t.plugOptions.alphaOnly) from = new Color(current.r, current.g, current.b, from.a);
            t.startValue = from;
            t.endValue = current;
            SetChangeValue(t);
            EvaluateAndApply(t, 0f, 0);
        }

        internal override void EvaluateAndApply(TweenerCore<Color, Color, ColorOptions> t, float eased, int increments)
        {
            float k = increments + eased;
            if (t.plugOptions.alphaOnly)
            {
                Color cur = t.getter();
                cur.a = t.startValue.a + t.changeValue.a * k;
                t.setter(cur);
                return;
            }
            t.setter(new Color(
                t.startValue.r + t.changeValue.r * k,
                t.startValue.g + t.changeValue.g * k,
                t.startValue.b + t.changeValue.b * k,
                t.startValue.a + t.changeValue.a * k));
        }
    }

    /// <summary>Rotation given as euler angles (DORotate, DOLocalRotate).</summary>
    public class QuaternionPlugin : ABSTweenPlugin<Quaternion, Vector3, QuaternionOptions>
    {
        internal static readonly QuaternionPlugin Instance = new QuaternionPlugin();

        internal override Vector3 ConvertToStartValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, Quaternion value)
        {
            t.plugOptions.startRotation = value;
            return value.eulerAngles;
        }

        internal override void SetRelativeEndValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t)
        {
            RotateMode m = t.plugOptions.rotateMode;
            if (m == RotateMode.WorldAxisAdd || m == RotateMode.LocalAxisAdd) return;
            t.endValue += t.startValue;
        }

        internal override void SetChangeValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t)
        {
            RotateMode m = t.plugOptions.rotateMode;
            if (m == RotateMode.WorldAxisAdd || m == RotateMode.LocalAxisAdd || m == RotateMode.FastBeyond360 || t.isRelative)
            {
                t.changeValue = (m == RotateMode.WorldAxisAdd || m == RotateMode.LocalAxisAdd) ? t.endValue : t.endValue - t.startValue;
                return;
            }
            Vector3 end = t.endValue;
            Vector3 start = t.startValue;
            t.changeValue = new Vector3(ShortestAngle(start.x, end.x), ShortestAngle(start.y, end.y), ShortestAngle(start.z, end.z));
        }

        static float ShortestAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            else if (d < -180f) d += 360f;
            return d;
        }

        internal override void SetFrom(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, bool isRelative)
        {
            Quaternion currentQ = t.getter();
            Vector3 current = currentQ.eulerAngles;
            RotateMode m = t.plugOptions.rotateMode;
            if (m == RotateMode.WorldAxisAdd || m == RotateMode.LocalAxisAdd)
            {
                Quaternion add = Quaternion.Euler(t.endValue);
                Quaternion from = m == RotateMode.WorldAxisAdd ? add * currentQ : currentQ * add;
                t.plugOptions.startRotation = from;
                t.plugOptions.rotateMode = RotateMode.Fast;
                t.startValue = from.eulerAngles;
            }
            else
            {
                t.startValue = isRelative ? current + t.endValue : t.endValue;
            }
            t.endValue = current;
            SetChangeValue(t);
            EvaluateAndApply(t, 0f, 0);
        }

        internal override void EvaluateAndApply(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, float eased, int increments)
        {
            float k = increments + eased;
            RotateMode m = t.plugOptions.rotateMode;
            if (m == RotateMode.WorldAxisAdd)
            {
                t.setter(Quaternion.Euler(t.changeValue * k) * t.plugOptions.startRotation);
                return;
            }
            if (m == RotateMode.LocalAxisAdd)
            {
                t.setter(t.plugOptions.startRotation * Quaternion.Euler(t.changeValue * k));
                return;
            }
            t.setter(Quaternion.Euler(t.startValue + t.changeValue * k));
        }
    }

    /// <summary>Rotation given as a quaternion (DORotateQuaternion).</summary>
    public class PureQuaternionPlugin : ABSTweenPlugin<Quaternion, Quaternion, NoOptions>
    {
        internal static readonly PureQuaternionPlugin Instance = new PureQuaternionPlugin();

        internal override Quaternion ConvertToStartValue(TweenerCore<Quaternion, Quaternion, NoOptions> t, Quaternion value) { return value; }
        internal override void SetRelativeEndValue(TweenerCore<Quaternion, Quaternion, NoOptions> t) { t.endValue = t.startValue * t.endValue; }
        internal override void SetChangeValue(TweenerCore<Quaternion, Quaternion, NoOptions> t) { t.changeValue = Quaternion.Inverse(t.startValue) * t.endValue; }

        internal override void EvaluateAndApply(TweenerCore<Quaternion, Quaternion, NoOptions> t, float eased, int increments)
        {
            Quaternion start = t.startValue;
            for (int i = 0; i < increments; i++) start = start * t.changeValue;
            t.setter(Quaternion.SlerpUnclamped(start, start * t.changeValue, eased));
        }
    }

    /// <summary>Points visited one after the other, each over its own share of the time (shakes).</summary>
    public class Vector3ArrayPlugin : ABSTweenPlugin<Vector3, Vector3[], Vector3ArrayOptions>
    {
        internal static readonly Vector3ArrayPlugin Instance = new Vector3ArrayPlugin();

        internal override Vector3[] ConvertToStartValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, Vector3 value)
        {
            return new[] { value };
        }

        /// <summary>Shake points are offsets: they are made absolute from the start value.</summary>
        internal override void SetRelativeEndValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t)
        {
            Vector3 start = t.startValue[0];
            Vector3[] absolute = new Vector3[t.endValue.Length];
            for (int i = 0; i < absolute.Length; i++) absolute[i] = start + t.endValue[i];
            t.endValue = absolute;
        }

        internal override void SetChangeValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t)
        {
            t.changeValue = t.endValue;
        }

        internal override void SetFrom(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, bool isRelative)
        {
        }

        internal override void EvaluateAndApply(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, float eased, int increments)
        {
            Vector3[] points = t.endValue;
            float[] durations = t.plugOptions.durations;
            if (points == null || points.Length == 0) return;
            float total = 0f;
            for (int i = 0; i < durations.Length; i++) total += durations[i];
            float at = eased * total;
            Vector3 from = t.startValue[0];
            Vector3 v = points[points.Length - 1];
            for (int i = 0; i < points.Length; i++)
            {
                float d = i < durations.Length ? durations[i] : 0f;
                if (at <= d || i == points.Length - 1)
                {
                    float r = d > 0f ? Mathf.Clamp01(at / d) : 1f;
                    v = from + (points[i] - from) * r;
                    break;
                }
                at -= d;
                from = points[i];
            }
            if (t.plugOptions.snapping)
            {
                v.x = (float)Math.Round(v.x);
                v.y = (float)Math.Round(v.y);
                v.z = (float)Math.Round(v.z);
            }
            AxisConstraint a = t.plugOptions.axisConstraint;
            if (a != AxisConstraint.None)
            {
                Vector3 cur = t.getter();
                if (a == AxisConstraint.X) cur.x = v.x;
                else if (a == AxisConstraint.Y) cur.y = v.y;
                else if (a == AxisConstraint.Z) cur.z = v.z;
                v = cur;
            }
            t.setter(v);
        }
    }

    /// <summary>Moves along a path through waypoints at an even speed (DOPath).</summary>
    public class PathPlugin : ABSTweenPlugin<Vector3, Path, PathOptions>
    {
        internal static readonly PathPlugin Instance = new PathPlugin();

        internal override Path ConvertToStartValue(TweenerCore<Vector3, Path, PathOptions> t, Vector3 value)
        {
            t.endValue.Build(value, false);
            return t.endValue;
        }

        internal override void SetRelativeEndValue(TweenerCore<Vector3, Path, PathOptions> t)
        {
            t.endValue.Build(t.endValue.start, true);
        }

        internal override void SetChangeValue(TweenerCore<Vector3, Path, PathOptions> t)
        {
            t.changeValue = t.endValue;
        }

        internal override void SetFrom(TweenerCore<Vector3, Path, PathOptions> t, bool isRelative)
        {
        }

        internal override void EvaluateAndApply(TweenerCore<Vector3, Path, PathOptions> t, float eased, int increments)
        {
            t.setter(t.endValue.PointAt(eased));
        }
    }
}

namespace DG.Tweening.Plugins
{
    /// <summary>Text typed over time: the end text replaces the start text one character after another (DOText).</summary>
    public class StringPlugin : ABSTweenPlugin<string, string, StringOptions>
    {
        internal static readonly StringPlugin Instance = new StringPlugin();

        internal override string ConvertToStartValue(TweenerCore<string, string, StringOptions> t, string value) { return value ?? ""; }
        internal override void SetRelativeEndValue(TweenerCore<string, string, StringOptions> t) { t.endValue = t.startValue + t.endValue; }
        internal override void SetChangeValue(TweenerCore<string, string, StringOptions> t) { t.changeValue = t.endValue; }

        internal override void EvaluateAndApply(TweenerCore<string, string, StringOptions> t, float eased, int increments)
        {
            string start = t.startValue ?? "";
            string end = t.endValue ?? "";
            int shown = (int)Math.Round(end.Length * Mathf.Clamp01(eased));
            if (shown >= end.Length)
            {
                t.setter(end);
                return;
            }
            string rest = "";
            if (t.plugOptions.scrambleMode != ScrambleMode.None)
            {
                char[] pool = ScramblePool(t.plugOptions);
                char[] chars = new char[end.Length - shown];
                for (int i = 0; i < chars.Length; i++) chars[i] = pool[UnityEngine.Random.Range(0, pool.Length)];
                rest = new string(chars);
            }
            else if (start.Length > shown)
            {
                rest = start.Substring(shown);
            }
            t.setter(end.Substring(0, shown) + rest);
        }

        static char[] ScramblePool(StringOptions o)
        {
            switch (o.scrambleMode)
            {
                case ScrambleMode.Uppercase: return "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
                case ScrambleMode.Lowercase: return "abcdefghijklmnopqrstuvwxyz".ToCharArray();
                case ScrambleMode.Numerals: return "0123456789".ToCharArray();
                case ScrambleMode.Custom:
                    if (o.scrambledChars != null && o.scrambledChars.Length > 0) return o.scrambledChars;
                    break;
            }
            return "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789".ToCharArray();
        }
    }
}
