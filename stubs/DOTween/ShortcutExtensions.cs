// Stand-in for DOTween's ShortcutExtensions: the DOxxx tweens on Transform (move, rotate, scale,
// shake, jump, path, blendable moves and rotations) and Material (color, fade) that write the real
// fields, and the DOKill/DOPause/... controls on a component by target. DOTween is not available
// here.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static T Targeted<T>(T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        static TweenerCore<Vector3, Vector3, VectorOptions> Vector3Tween(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping, AxisConstraint axis)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.ApplyTo(Vector3Plugin.Instance, getter, setter, endValue, duration);
            t.plugOptions.snapping = snapping;
            t.plugOptions.axisConstraint = axis;
            return Targeted(t, target);
        }

        // ---- move ----

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.position, x => target.position = x, endValue, duration, snapping, AxisConstraint.None);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.position, x => target.position = x, new Vector3(endValue, 0f, 0f), duration, snapping, AxisConstraint.X);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.position, x => target.position = x, new Vector3(0f, endValue, 0f), duration, snapping, AxisConstraint.Y);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.position, x => target.position = x, new Vector3(0f, 0f, endValue), duration, snapping, AxisConstraint.Z);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, snapping, AxisConstraint.None);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.localPosition, x => target.localPosition = x, new Vector3(endValue, 0f, 0f), duration, snapping, AxisConstraint.X);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.localPosition, x => target.localPosition = x, new Vector3(0f, endValue, 0f), duration, snapping, AxisConstraint.Y);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.localPosition, x => target.localPosition = x, new Vector3(0f, 0f, endValue), duration, snapping, AxisConstraint.Z);
        }

        /// <summary>Jumps numJumps times (height jumpPower) while moving to endValue; a Sequence, as in DOTween.</summary>
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            if (numJumps < 1) numJumps = 1;
            Vector3 startPos = Vector3.zero;
            TweenerCore<float, float, FloatOptions> jump = DOTween.To(() =>
            {
                startPos = target.localPosition;
                return 0f;
            }, r =>
            {
                Vector3 p = startPos + (endValue - startPos) * r;
                float j = r * numJumps;
                float frac = r >= 1f ? 0f : j - Mathf.Floor(j);
                p.y += jumpPower * 4f * frac * (1f - frac);
                if (snapping)
                {
                    p.x = Mathf.Round(p.x);
                    p.y = Mathf.Round(p.y);
                    p.z = Mathf.Round(p.z);
                }
                target.localPosition = p;
            }, 1f, duration);
            jump.easeType = Ease.Linear;
            jump.target = target;
            Sequence s = DOTween.Sequence();
            s.target = target;
            s.Append(jump);
            return s;
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 done = Vector3.zero;
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(() => done, x =>
            {
                Vector3 diff = x - done;
                done = x;
                Vector3 p = target.localPosition + diff;
                // Snapping here rounds the whole local position after each step, unlike DOTween,
                // where the flag goes into the tween's options and rounds the accumulated offset
                // instead, so a position that starts between whole numbers still moves by whole
                // steps from where it was.
                if (snapping)
                {
                    p.x = Mathf.Round(p.x);
                    p.y = Mathf.Round(p.y);
                    p.z = Mathf.Round(p.z);
                }
                target.localPosition = p;
            }, byValue, duration);
            return Targeted(t, target);
        }

        /// <summary>
        /// The snapping argument is ignored in this stub, unlike DOTween, where it goes into the
        /// tween's options and rounds the accumulated offset before the difference is added to the
        /// position.
        /// </summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 done = Vector3.zero;
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(() => done, x =>
            {
                Vector3 diff = x - done;
                done = x;
                target.position = target.position + diff;
            }, byValue, duration);
            return Targeted(t, target);
        }

        // ---- rotate ----

        static TweenerCore<Quaternion, Vector3, QuaternionOptions> RotationTween(Transform target, DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            TweenerCore<Quaternion, Vector3, QuaternionOptions> t = DOTween.ApplyTo(QuaternionPlugin.Instance, getter, setter, endValue, duration);
            t.plugOptions.rotateMode = mode;
            return Targeted(t, target);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return RotationTween(target, () => target.rotation, x => target.rotation = x, endValue, duration, mode);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return RotationTween(target, () => target.localRotation, x => target.localRotation = x, endValue, duration, mode);
        }

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            TweenerCore<Quaternion, Quaternion, NoOptions> t = DOTween.ApplyTo(PureQuaternionPlugin.Instance, () => target.rotation, x => target.rotation = x, endValue, duration);
            return Targeted(t, target);
        }

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            TweenerCore<Quaternion, Quaternion, NoOptions> t = DOTween.ApplyTo(PureQuaternionPlugin.Instance, () => target.localRotation, x => target.localRotation = x, endValue, duration);
            return Targeted(t, target);
        }

        static Tweener BlendableRotation(Transform target, bool local, Vector3 byValue, float duration, RotateMode mode)
        {
            Vector3 done = Vector3.zero;
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(() => done, x =>
            {
                Quaternion step = Quaternion.Euler(x - done);
                done = x;
                Quaternion current = local ? target.localRotation : target.rotation;
                Quaternion next = mode == RotateMode.LocalAxisAdd ? current * step : step * current;
                if (local) target.localRotation = next;
                else target.rotation = next;
            }, byValue, duration);
            return Targeted(t, target);
        }

        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return BlendableRotation(target, false, byValue, duration, mode);
        }

        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return BlendableRotation(target, true, byValue, duration, mode);
        }

        // ---- scale ----

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, () => target.localScale, x => target.localScale = x, endValue, duration, false, AxisConstraint.None);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return Vector3Tween(target, () => target.localScale, x => target.localScale = x, new Vector3(endValue, endValue, endValue), duration, false, AxisConstraint.None);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
        {
            return Vector3Tween(target, () => target.localScale, x => target.localScale = x, new Vector3(endValue, 0f, 0f), duration, false, AxisConstraint.X);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return Vector3Tween(target, () => target.localScale, x => target.localScale = x, new Vector3(0f, endValue, 0f), duration, false, AxisConstraint.Y);
        }

        // ---- shake ----

        /// <summary>
        /// Offsets for a shake: about vibrato points per second, each on the far side of the centre
        /// from the last (turned by up to randomness degrees), shrinking to nothing when fadeOut,
        /// ending back at the start.
        /// </summary>
        internal static Vector3[] ShakeOffsets(float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut, bool flat, out float[] durations)
        {
            int count = (int)(vibrato * duration);
            if (count < 2) count = 2;
            Vector3[] offsets = new Vector3[count];
            durations = new float[count];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 0; i < count; i++)
            {
                durations[i] = duration / count;
                if (i == count - 1)
                {
                    offsets[i] = Vector3.zero;
                    break;
                }
                float power = fadeOut ? 1f - (float)i / count : 1f;
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                float rad = angle * Mathf.Deg2Rad;
                Vector3 dir = new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), flat ? 0f : UnityEngine.Random.Range(-1f, 1f));
                offsets[i] = new Vector3(dir.x * strength.x, dir.y * strength.y, dir.z * strength.z) * power;
            }
            return offsets;
        }

        static Tweener Shake(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut, bool flat)
        {
            float[] durations;
            Vector3[] offsets = ShakeOffsets(duration, strength, vibrato, randomness, fadeOut, flat, out durations);
            TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t = DOTween.ApplyTo(Vector3ArrayPlugin.Instance, getter, setter, offsets, duration);
            t.plugOptions.durations = durations;
            t.plugOptions.snapping = snapping;
            t.isRelative = true;
            t.easeType = Ease.Linear;
            return Targeted(t, target);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Shake(target, () => target.localPosition, x => target.localPosition = x, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut, true);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Shake(target, () => target.localPosition, x => target.localPosition = x, duration, strength, vibrato, randomness, snapping, fadeOut, false);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Shake(target, () => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), duration, new Vector3(strength, strength, strength), vibrato, randomness, false, fadeOut, false);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Shake(target, () => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), duration, strength, vibrato, randomness, false, fadeOut, false);
        }

        // ---- path ----

        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            TweenerCore<Vector3, Path, PathOptions> t = DOTween.ApplyTo(PathPlugin.Instance, () => target.position, x => target.position = x, new Path(pathType, path, resolution, gizmoColor), duration);
            t.plugOptions.mode = pathMode;
            return Targeted(t, target);
        }

        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            TweenerCore<Vector3, Path, PathOptions> t = DOTween.ApplyTo(PathPlugin.Instance, () => target.localPosition, x => target.localPosition = x, new Path(pathType, path, resolution, gizmoColor), duration);
            t.plugOptions.mode = pathMode;
            return Targeted(t, target);
        }

        // ---- material ----

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration)
        {
            TweenerCore<Color, Color, ColorOptions> t = DOTween.ApplyTo(ColorPlugin.Instance, () => target.color, x => target.color = x, endValue, duration);
            return Targeted(t, target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, float duration)
        {
            TweenerCore<Color, Color, ColorOptions> t = DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration);
            return Targeted(t, target);
        }

        // ---- controls by target ----

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTween.Complete(target, withCallbacks);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.Pause(target);
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.Play(target);
        }

        public static int DOPlayForward(this Component target)
        {
            return DOTween.PlayForward(target);
        }

        public static int DOPlayBackwards(this Component target)
        {
            return DOTween.PlayBackwards(target);
        }

        public static int DORestart(this Component target, bool includeDelay = true)
        {
            return DOTween.Restart(target, includeDelay);
        }

        public static int DORewind(this Component target, bool includeDelay = true)
        {
            return DOTween.Rewind(target, includeDelay);
        }

        public static int DOTogglePause(this Component target)
        {
            return DOTween.TogglePause(target);
        }

        public static int DOKill(this Material target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
