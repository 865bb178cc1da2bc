// Stand-in for DOTween's UI shortcuts (DOTweenModuleUI / ShortcutExtensions46): DOxxx tweens on
// RectTransform (anchored position) and CanvasGroup (alpha) that write the real fields. DOTween is
// not available here.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions46
    {
        static TweenerCore<Vector2, Vector2, VectorOptions> AnchorTween(RectTransform target, Vector2 endValue, float duration, bool snapping, AxisConstraint axis)
        {
            TweenerCore<Vector2, Vector2, VectorOptions> t = DOTween.ApplyTo(Vector2Plugin.Instance, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration);
            t.plugOptions.snapping = snapping;
            t.plugOptions.axisConstraint = axis;
            t.target = target;
            return t;
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return AnchorTween(target, endValue, duration, snapping, AxisConstraint.None);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return AnchorTween(target, new Vector2(endValue, 0f), duration, snapping, AxisConstraint.X);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return AnchorTween(target, new Vector2(0f, endValue), duration, snapping, AxisConstraint.Y);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            TweenerCore<Vector2, Vector2, VectorOptions> t = DOTween.ApplyTo(Vector2Plugin.Instance, () => target.sizeDelta, x => target.sizeDelta = x, endValue, duration);
            t.plugOptions.snapping = snapping;
            t.target = target;
            return t;
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            TweenerCore<float, float, FloatOptions> t = DOTween.ApplyTo(FloatPlugin.Instance, () => target.alpha, x => target.alpha = x, endValue, duration);
            t.target = target;
            return t;
        }
    }
}
