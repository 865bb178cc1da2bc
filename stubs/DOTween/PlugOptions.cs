// Stand-in for DOTween's DG.Tweening.Plugins.Options: the per-tween option structs that the
// plug-ins read (axis constraint, snapping, alpha only, rotate mode, shake durations, path mode).
// DOTween is not available here.
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions
    {
        void Reset();
    }

    public struct NoOptions : IPlugOptions
    {
        public void Reset()
        {
        }
    }

    public struct FloatOptions : IPlugOptions
    {
        public bool snapping;

        public void Reset()
        {
            snapping = false;
        }
    }

    public struct UintOptions : IPlugOptions
    {
        public bool isNegativeChangeValue;

        public void Reset()
        {
            isNegativeChangeValue = false;
        }
    }

    public struct VectorOptions : IPlugOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;

        public void Reset()
        {
            axisConstraint = AxisConstraint.None;
            snapping = false;
        }
    }

    public struct ColorOptions : IPlugOptions
    {
        public bool alphaOnly;

        public void Reset()
        {
            alphaOnly = false;
        }
    }

    public struct QuaternionOptions : IPlugOptions
    {
        public RotateMode rotateMode;
        public AxisConstraint axisConstraint;
        public Vector3 up;
        internal Quaternion startRotation;

        public void Reset()
        {
            rotateMode = RotateMode.Fast;
            axisConstraint = AxisConstraint.None;
            up = Vector3.zero;
            startRotation = Quaternion.identity;
        }
    }

    public struct StringOptions : IPlugOptions
    {
        public bool richTextEnabled;
        public ScrambleMode scrambleMode;
        public char[] scrambledChars;

        public void Reset()
        {
            richTextEnabled = false;
            scrambleMode = ScrambleMode.None;
            scrambledChars = null;
        }
    }

    public struct RectOptions : IPlugOptions
    {
        public bool snapping;

        public void Reset()
        {
            snapping = false;
        }
    }

    public struct Vector3ArrayOptions : IPlugOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
        public float[] durations;

        public void Reset()
        {
            axisConstraint = AxisConstraint.None;
            snapping = false;
            durations = null;
        }
    }

    /// <summary>
    /// Only these settings exist here. DOTween's PathOptions also holds orientation settings, such
    /// as the look-ahead and look-at targets, which Reset clears as well.
    /// </summary>
    public struct PathOptions : IPlugOptions
    {
        public PathMode mode;
        public bool isClosedPath;
        public AxisConstraint lockPositionAxis;
        public AxisConstraint lockRotationAxis;
        public bool isRigidbody;

        public void Reset()
        {
            mode = PathMode.Ignore;
            isClosedPath = false;
            lockPositionAxis = AxisConstraint.None;
            lockRotationAxis = AxisConstraint.None;
            isRigidbody = false;
        }
    }
}
