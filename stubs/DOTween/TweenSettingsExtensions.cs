// Stand-in for DOTween's TweenSettingsExtensions: the chained settings of a tween (ease, loops,
// delay, relative, id, target, update mode), its callbacks, From, and the Sequence builders
// (Append, Join, Insert, intervals, callbacks). Settings are locked once a tween has started or
// been nested, as in DOTween. DOTween is not available here.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        static bool Settable(Tween t)
        {
            return t != null && t.active;
        }

        static bool Unstarted(Tween t)
        {
            return Settable(t) && !t.startupDone && (t.sequenceParent == null || !t.sequenceParent.startupDone);
        }

        public static T SetAutoKill<T>(this T t) where T : Tween
        {
            return SetAutoKill(t, true);
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (Settable(t)) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            if (Settable(t)) t.id = objectId;
            return t;
        }

        public static T SetId<T>(this T t, string stringId) where T : Tween
        {
            if (Settable(t)) t.stringId = stringId;
            return t;
        }

        public static T SetId<T>(this T t, int intId) where T : Tween
        {
            if (Settable(t)) t.intId = intId;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (Settable(t)) t.target = target;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (!Unstarted(t)) return t;
            if (loops < -1) loops = -1;
            else if (loops == 0) loops = 1;
            if (t.sequenceParent != null && loops < 0) loops = 1;
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!Unstarted(t)) return t;
            SetLoops(t, loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (!Settable(t)) return t;
            t.easeType = ease == Ease.Unset ? DOTween.defaultEaseType : ease;
            t.customEase = null;
            t.easeCurve = null;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (!Settable(t)) return t;
            SetEase(t, ease);
            t.easeOvershootOrAmplitude = overshoot;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (!Settable(t)) return t;
            SetEase(t, ease);
            t.easeOvershootOrAmplitude = amplitude;
            t.easePeriod = period;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (!Settable(t)) return t;
            t.easeType = Ease.INTERNAL_Custom;
            t.easeCurve = animCurve;
            t.customEase = null;
            return t;
        }

        public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween
        {
            if (!Settable(t)) return t;
            t.easeType = Ease.INTERNAL_Custom;
            t.customEase = customEase;
            t.easeCurve = null;
            return t;
        }

        public static T SetRecyclable<T>(this T t) where T : Tween
        {
            return t;
        }

        /// <summary>
        /// The recyclable flag is ignored and nothing is stored on the tween in this stub. In
        /// DOTween the flag is kept on the tween, and it decides whether a killed tween is pooled
        /// for reuse or discarded.
        /// </summary>
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween
        {
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            // Only isIndependentUpdate changes here, and updateType keeps its current value.
            // DOTween's one-argument overload also sets the update type back to
            // DOTween.defaultUpdateType.
            if (Settable(t)) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            if (Settable(t)) t.updateType = updateType;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
        {
            if (!Settable(t)) return t;
            t.updateType = updateType;
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!Unstarted(t) || t.sequenceParent != null) return t;
            t.SetDelayInternal(delay);
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            return SetRelative(t, true);
        }

        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            if (!Unstarted(t) || t.isFrom || t is Sequence) return t;
            t.isRelative = isRelative;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            return From(t, false);
        }

        public static T From<T>(this T t, bool isRelative) where T : Tweener
        {
            if (!Unstarted(t)) return t;
            t.SetFrom(isRelative);
            return t;
        }

        // ---- callbacks ----

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Settable(t)) t.onStart = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Settable(t)) t.onPlay = action;
            return t;
        }

        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Settable(t)) t.onPause = action;
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Settable(t)) t.onRewind = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Settable(t)) t.onUpdate = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Settable(t)) t.onStepComplete = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Settable(t)) t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Settable(t)) t.onKill = action;
            return t;
        }

        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            if (Settable(t)) t.onWaypointChange = action;
            return t;
        }

        // ---- sequences ----

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null) s.InsertTween(s.duration, t);
            return s;
        }

        public static Sequence Prepend(this Sequence s, Tween t)
        {
            if (s != null) s.PrependTween(t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null) s.InsertTween(s.lastTweenInsertTime, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null) s.InsertTween(atPosition, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && !s.Locked && interval > 0f) s.duration += interval;
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            if (s != null && !s.Locked && interval > 0f) s.Shift(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null) s.InsertCallbackAt(s.duration, callback);
            return s;
        }

        public static Sequence PrependCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null) s.InsertCallbackAt(0f, callback);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (s != null) s.InsertCallbackAt(atPosition, callback);
            return s;
        }
    }
}
