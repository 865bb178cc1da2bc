// Stand-in for DOTween's static DOTween class and its tween manager: creates tweens (To,
// ToAlpha, Sequence), runs every live tween once per frame from the engine stand-in's frame loop
// (EngineLoop.FrameUpdate), and finds tweens by target or id to kill, pause, play or complete them.
// DOTween is not available here.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public class DOTween
    {
        public static readonly string Version = "1.2.stand-in";

        public static float timeScale = 1f;
        public static float unscaledTimeScale = 1f;
        public static bool useSafeMode = true;
        public static bool showUnityEditorReport;
        public static bool useSmoothDeltaTime;
        public static bool debugMode;
        public static bool drawGizmos;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;
        public static AutoPlay defaultAutoPlay = AutoPlay.All;
        public static bool defaultAutoKill = true;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static bool defaultRecyclable;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod;
        public static UpdateType defaultUpdateType = UpdateType.Normal;
        public static bool defaultTimeScaleIndependent;

        sealed class InitSettings : IDOTweenInit
        {
            /// <summary>
            /// SetCapacity ignores both numbers and just returns the same settings object, unlike
            /// DOTween, which resizes its tweener and sequence pools to the given capacities.
            /// </summary>
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
            {
                return this;
            }
        }

        static readonly InitSettings initSettings = new InitSettings();

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (recycleAllByDefault.HasValue) defaultRecyclable = recycleAllByDefault.Value;
            if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
            if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
            TweenManager.Hook();
            return initSettings;
        }

        /// <summary>
        /// Empty body, so no capacity changes, unlike DOTween, which applies the given tweener and
        /// sequence capacities.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
        }

        /// <summary>
        /// destroy is ignored. This stub only kills every tween without completing it and sets
        /// timeScale back to 1, unlike DOTween, which also clears its pools and plugins and, with
        /// destroy true, removes its own engine object.
        /// </summary>
        public static void Clear(bool destroy = false)
        {
            KillAll(false);
            timeScale = 1f;
        }

        // ---- creating tweens ----

        internal static TweenerCore<T1, T2, TPlugOptions> ApplyTo<T1, T2, TPlugOptions>(Plugins.Core.ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
            where TPlugOptions : struct, IPlugOptions
        {
            TweenerCore<T1, T2, TPlugOptions> t = new TweenerCore<T1, T2, TPlugOptions>(plugin, getter, setter, endValue, duration);
            t.plugOptions.Reset();
            t.loopType = defaultLoopType;
            t.isIndependentUpdate = defaultTimeScaleIndependent;
            t.updateType = defaultUpdateType;
            t.isPlaying = defaultAutoPlay == AutoPlay.All || defaultAutoPlay == AutoPlay.AutoPlayTweeners;
            TweenManager.Add(t);
            return t;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return ApplyTo(FloatPlugin.Instance, getter, setter, endValue, duration);
        }

        public static TweenerCore<double, double, NoOptions> To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
        {
            return ApplyTo(DoublePlugin.Instance, getter, setter, endValue, duration);
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return ApplyTo(IntPlugin.Instance, getter, setter, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return ApplyTo(Vector2Plugin.Instance, getter, setter, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return ApplyTo(Vector3Plugin.Instance, getter, setter, endValue, duration);
        }

        public static TweenerCore<Vector4, Vector4, VectorOptions> To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration)
        {
            return ApplyTo(Vector4Plugin.Instance, getter, setter, endValue, duration);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration)
        {
            return ApplyTo(QuaternionPlugin.Instance, getter, setter, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return ApplyTo(ColorPlugin.Instance, getter, setter, endValue, duration);
        }

        /// <summary>A tween with no target that only calls the setter with values from startValue to endValue.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return To(() => v, x =>
            {
                v = x;
                setter(x);
            }, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            TweenerCore<Color, Color, ColorOptions> t = ApplyTo(ColorPlugin.Instance, getter, setter, new Color(0f, 0f, 0f, endValue), duration);
            t.plugOptions.alphaOnly = true;
            return t;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> ToAxis(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float endValue, float duration, AxisConstraint axisConstraint = AxisConstraint.X)
        {
            Vector3 end = axisConstraint == AxisConstraint.Y ? new Vector3(0f, endValue, 0f) : axisConstraint == AxisConstraint.Z ? new Vector3(0f, 0f, endValue) : new Vector3(endValue, 0f, 0f);
            TweenerCore<Vector3, Vector3, VectorOptions> t = ApplyTo(Vector3Plugin.Instance, getter, setter, end, duration);
            t.plugOptions.axisConstraint = axisConstraint == AxisConstraint.None ? AxisConstraint.X : axisConstraint;
            return t;
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            s.isIndependentUpdate = defaultTimeScaleIndependent;
            s.updateType = defaultUpdateType;
            s.isPlaying = defaultAutoPlay == AutoPlay.All || defaultAutoPlay == AutoPlay.AutoPlaySequences;
            TweenManager.Add(s);
            return s;
        }

        // ---- operations on all tweens or on tweens by target or id ----

        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (Tween t in TweenManager.Matching(targetOrId))
            {
                if (!t.active) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (Tween t in TweenManager.Matching(null))
            {
                if (!t.active) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }

        public static int KillAll(bool complete, params object[] idsOrTargetsToExclude)
        {
            int n = 0;
            foreach (Tween t in TweenManager.Matching(null))
            {
                if (!t.active) continue;
                bool excluded = false;
                if (idsOrTargetsToExclude != null)
                {
                    foreach (object o in idsOrTargetsToExclude)
                    {
                        if (TweenManager.Matches(t, o)) excluded = true;
                    }
                }
                if (excluded) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }

        static int ForEach(object targetOrId, bool all, Action<Tween> action)
        {
            if (!all && targetOrId == null) return 0;
            int n = 0;
            foreach (Tween t in TweenManager.Matching(all ? null : targetOrId))
            {
                if (!t.active) continue;
                action(t);
                n++;
            }
            return n;
        }

        public static int Pause(object targetOrId) { return ForEach(targetOrId, false, t => t.PauseInternal()); }
        public static int PauseAll() { return ForEach(null, true, t => t.PauseInternal()); }
        public static int Play(object targetOrId) { return ForEach(targetOrId, false, t => t.PlayInternal()); }
        public static int PlayAll() { return ForEach(null, true, t => t.PlayInternal()); }
        /// <summary>
        /// withCallbacks is ignored and every tween gets the same CompleteInternal(true) call,
        /// unlike DOTween, where withCallbacks decides whether callbacks fire while completing.
        /// </summary>
        public static int Complete(object targetOrId, bool withCallbacks = false) { return ForEach(targetOrId, false, t => t.CompleteInternal(true)); }
        public static int CompleteAll(bool withCallbacks = false) { return ForEach(null, true, t => t.CompleteInternal(true)); }
        public static int Rewind(object targetOrId, bool includeDelay = true) { return ForEach(targetOrId, false, t => t.RewindInternal(includeDelay, true)); }
        public static int RewindAll(bool includeDelay = true) { return ForEach(null, true, t => t.RewindInternal(includeDelay, true)); }
        public static int Restart(object targetOrId, bool includeDelay = true, float changeDelayTo = -1f) { return ForEach(targetOrId, false, t => t.RestartInternal(includeDelay, changeDelayTo)); }
        public static int RestartAll(bool includeDelay = true) { return ForEach(null, true, t => t.RestartInternal(includeDelay, -1f)); }

        static int ForEach(object target, object id, Action<Tween> action)
        {
            if (target == null || id == null) return 0;
            int n = 0;
            foreach (Tween t in TweenManager.Matching(id))
            {
                if (!t.active || !ReferenceEquals(t.target, target) || !TweenManager.MatchesId(t, id)) continue;
                action(t);
                n++;
            }
            return n;
        }

        public static int Play(object target, object id) { return ForEach(target, id, t => t.PlayInternal()); }
        public static int Pause(object target, object id) { return ForEach(target, id, t => t.PauseInternal()); }
        public static int Restart(object target, object id, bool includeDelay = true, float changeDelayTo = -1f) { return ForEach(target, id, t => t.RestartInternal(includeDelay, changeDelayTo)); }
        public static int Complete(object target, object id, bool withCallbacks = false) { return ForEach(target, id, t => t.CompleteInternal(true)); }

        public static int PlayForward(object target, object id)
        {
            return ForEach(target, id, t =>
            {
                t.isBackwards = false;
                t.PlayInternal();
            });
        }

        public static int PlayBackwards(object target, object id)
        {
            return ForEach(target, id, t =>
            {
                t.isBackwards = true;
                t.PlayInternal();
            });
        }

        public static int PlayForward(object targetOrId)
        {
            return ForEach(targetOrId, false, t =>
            {
                t.isBackwards = false;
                t.PlayInternal();
            });
        }

        public static int PlayBackwards(object targetOrId)
        {
            return ForEach(targetOrId, false, t =>
            {
                t.isBackwards = true;
                t.PlayInternal();
            });
        }

        public static int TogglePause(object targetOrId)
        {
            return ForEach(targetOrId, false, t =>
            {
                if (t.isPlaying) t.PauseInternal();
                else t.PlayInternal();
            });
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween t in TweenManager.Matching(targetOrId))
            {
                if (t.active && (!alsoCheckIfIsPlaying || t.isPlaying)) return true;
            }
            return false;
        }

        public static int TotalPlayingTweens()
        {
            int n = 0;
            foreach (Tween t in TweenManager.Matching(null))
            {
                if (t.active && t.isPlaying) n++;
            }
            return n;
        }

        public static List<Tween> TweensByTarget(object target, bool playingOnly = false)
        {
            List<Tween> list = new List<Tween>();
            foreach (Tween t in TweenManager.Matching(null))
            {
                if (t.active && ReferenceEquals(t.target, target) && (!playingOnly || t.isPlaying)) list.Add(t);
            }
            return list.Count > 0 ? list : null;
        }

        public static List<Tween> TweensById(object id, bool playingOnly = false)
        {
            List<Tween> list = new List<Tween>();
            foreach (Tween t in TweenManager.Matching(null))
            {
                if (t.active && t.id != null && t.id.Equals(id) && (!playingOnly || t.isPlaying)) list.Add(t);
            }
            return list.Count > 0 ? list : null;
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The live tweens that are not nested in a Sequence; updated once per engine frame.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            EngineLoop.FrameUpdate += Update;
        }

        internal static void Add(Tween t)
        {
            Hook();
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static bool MatchesId(Tween t, object id)
        {
            if (t.id != null && t.id.Equals(id)) return true;
            if (t.stringId != null && id is string s && t.stringId == s) return true;
            if (t.intId != -999 && id is int i && t.intId == i) return true;
            return false;
        }

        internal static bool Matches(Tween t, object targetOrId)
        {
            if (targetOrId == null) return true;
            if (ReferenceEquals(t.target, targetOrId)) return true;
            if (t.id != null && t.id.Equals(targetOrId)) return true;
            if (t.stringId != null && targetOrId is string s && t.stringId == s) return true;
            if (t.intId != -999 && targetOrId is int i && t.intId == i) return true;
            return false;
        }

        /// <summary>A copy of the live top-level tweens that match (all of them when targetOrId is null).</summary>
        internal static List<Tween> Matching(object targetOrId)
        {
            List<Tween> list = new List<Tween>();
            foreach (Tween t in tweens)
            {
                if (t.active && t.sequenceParent == null && Matches(t, targetOrId)) list.Add(t);
            }
            return list;
        }

        static void Update()
        {
            // useSmoothDeltaTime is never read here, so this stub always steps with
            // Time.deltaTime, unlike DOTween, which uses Time.smoothDeltaTime when that flag is
            // set.
            float dt = Time.deltaTime;
            float unscaled = Time.unscaledDeltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.sequenceParent != null || !t.isPlaying) continue;
                // Only Manual tweens are skipped. Normal, Late and Fixed tweens all advance in
                // this one frame event with the frame delta, unlike DOTween, which runs Late
                // tweens in LateUpdate and Fixed tweens in FixedUpdate with the fixed time step.
                if (t.updateType == UpdateType.Manual) continue;
                float step = t.isIndependentUpdate ? unscaled * DOTween.unscaledTimeScale : dt;
                t.Update(step * DOTween.timeScale * t.timeScale);
            }
        }
    }
}
