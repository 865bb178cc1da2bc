// Stand-in for DOTween's Tween and Tweener: the state of one tween (delay, duration, loops, ease,
// callbacks, play state) and its timeline logic (Goto, callbacks in order, auto kill). The frame
// loop of the engine stand-in moves it through TweenManager. DOTween is not available here.
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;
        public bool isBackwards;
        public object id;
        public string stringId;
        public int intId = -999;
        public object target;

        public TweenCallback onPlay;
        public TweenCallback onPause;
        public TweenCallback onRewind;
        public TweenCallback onUpdate;
        public TweenCallback onStepComplete;
        public TweenCallback onComplete;
        public TweenCallback onKill;
        public TweenCallback<int> onWaypointChange;
        internal TweenCallback onStart;

        internal Sequence sequenceParent;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = DOTween.defaultEaseType;
        internal float easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
        internal float easePeriod = DOTween.defaultEasePeriod;
        internal EaseFunction customEase;
        internal AnimationCurve easeCurve;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool isRelative;
        internal bool isFrom;
        internal bool isIndependentUpdate;
        internal UpdateType updateType = UpdateType.Normal;

        internal bool active = true;
        internal bool isPlaying;
        internal bool startupDone;
        internal bool playedOnce;
        internal bool isComplete;
        internal bool delayComplete = true;
        internal float elapsedDelay;
        internal float position;
        internal int completedLoops;
        internal int createdFrame;

        internal Tween()
        {
            createdFrame = Time.frameCount;
        }

        /// <summary>Time since the start, past the delay, over all loops.</summary>
        public float fullPosition
        {
            // Once complete, position equals duration and completedLoops equals loops, so a single
            // 1 s loop reads 1 × 1 + 1 = 2 s here. DOTween's own fullPosition counts one loop less
            // once position has reached duration, so it reads 1 s.
            get { return completedLoops * duration + position; }
            set { this.Goto(value, isPlaying); }
        }

        internal float TotalDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal float FullPositionInternal
        {
            get { return isComplete ? TotalDuration : completedLoops * duration + position; }
        }

        /// <summary>Reads the start value; false when the target can't be read (the tween is then killed).</summary>
        internal abstract bool Startup();

        /// <summary>Applies the state just reached (position, completedLoops, isComplete).</summary>
        internal abstract void ApplyProgress(int prevCompletedLoops, float prevPosition, bool prevComplete, UpdateMode mode, bool fireCallbacks);

        internal bool TargetDestroyed()
        {
            UnityEngine.Object uo = target as UnityEngine.Object;
            return !ReferenceEquals(uo, null) && uo == null;
        }

        internal void SetDelayInternal(float seconds)
        {
            delay = seconds > 0f ? seconds : 0f;
            elapsedDelay = 0f;
            delayComplete = delay <= 0f;
        }

        /// <summary>One frame for a tween that the manager runs (not nested in a Sequence).</summary>
        internal void Update(float dt)
        {
            if (!active || !isPlaying) return;
            if (TargetDestroyed())
            {
                KillSilently();
                return;
            }
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
                delayComplete = true;
            }
            if (isBackwards)
            {
                if (!startupDone || FullPositionInternal <= 0f)
                {
                    ReachedStartBackwards();
                    return;
                }
                DoGoto(FullPositionInternal - dt, UpdateMode.Update, true, false);
                if (active && FullPositionInternal <= 0f) ReachedStartBackwards();
            }
            else
            {
                if (isComplete)
                {
                    isPlaying = false;
                    return;
                }
                DoGoto(FullPositionInternal + dt, UpdateMode.Update, true, true);
            }
        }

        void ReachedStartBackwards()
        {
            isPlaying = false;
            Fire(onRewind);
        }

        /// <summary>
        /// Moves the tween to toFull (past the delay, over all loops), applies the value and fires
        /// the callbacks in DOTween's order. Returns false when the tween got killed meanwhile.
        /// </summary>
        internal bool DoGoto(float toFull, UpdateMode mode, bool fireCallbacks, bool forward)
        {
            if (!active) return false;
            if (!startupDone)
            {
                if (!Startup())
                {
                    KillSilently();
                    return false;
                }
                startupDone = true;
            }
            if (!playedOnce && mode == UpdateMode.Update)
            {
                playedOnce = true;
                if (fireCallbacks)
                {
                    if (!Fire(onStart)) return false;
                    if (!Fire(onPlay)) return false;
                }
            }

            int prevLoops = completedLoops;
            float prevPosition = position;
            bool prevComplete = isComplete;
            if (toFull < 0f) toFull = 0f;
            float total = TotalDuration;
            if (duration <= 0f)
            {
                if (forward || toFull > 0f)
                {
                    isComplete = loops >= 0;
                    completedLoops = loops < 0 ? completedLoops + 1 : loops;
                }
                else
                {
                    isComplete = false;
                    completedLoops = 0;
                }
                position = 0f;
            }
            else if (toFull >= total)
            {
                isComplete = true;
                completedLoops = loops;
                position = duration;
            }
            else
            {
                isComplete = false;
                completedLoops = (int)(toFull / duration);
                position = toFull - completedLoops * duration;
                if (position < 0f) position = 0f;
                if (position > duration) position = duration;
            }

            try
            {
                ApplyProgress(prevLoops, prevPosition, prevComplete, mode, fireCallbacks);
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: the target or a field of a tween is missing, the tween is killed (" + e.GetType().Name + ": " + e.Message + ")");
                KillSilently();
                return false;
            }
            if (!active) return false;

            if (fireCallbacks)
            {
                if (mode != UpdateMode.IgnoreOnUpdate && !Fire(onUpdate)) return false;
                if (completedLoops != prevLoops && !Fire(onStepComplete)) return false;
                if (isComplete && !prevComplete && mode != UpdateMode.IgnoreOnComplete && !Fire(onComplete)) return false;
            }
            if (isComplete && !prevComplete)
            {
                isPlaying = false;
                if (autoKill && sequenceParent == null)
                {
                    Kill(false);
                    return false;
                }
            }
            return active;
        }

        /// <summary>Calls a callback as DOTween's safe mode does: an error is logged and play goes on.</summary>
        internal bool Fire(TweenCallback callback)
        {
            if (callback == null || !active) return active;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return active;
        }

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete && loops >= 0)
            {
                CompleteInternal(true);
                if (!active) return;
            }
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            KillChildren();
            TweenCallback k = onKill;
            if (k != null)
            {
                try
                {
                    k();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>Kills without any callback, as when the target was destroyed.</summary>
        internal void KillSilently()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            KillChildren();
        }

        internal virtual void KillChildren()
        {
        }

        internal void CompleteInternal(bool withCallbacks)
        {
            if (!active || loops < 0) return;
            if (isComplete && !isBackwards) return;
            delayComplete = true;
            elapsedDelay = delay;
            isBackwards = false;
            DoGoto(TotalDuration, UpdateMode.Goto, withCallbacks, true);
        }

        internal void PlayInternal()
        {
            if (!active || isPlaying) return;
            isPlaying = true;
            if (delayComplete && playedOnce) Fire(onPlay);
        }

        internal void PauseInternal()
        {
            if (!active || !isPlaying) return;
            isPlaying = false;
            Fire(onPause);
        }

        internal void RewindInternal(bool includeDelay, bool fireRewind)
        {
            if (!active) return;
            isPlaying = false;
            bool moved = startupDone && (FullPositionInternal > 0f || isComplete);
            if (startupDone) DoGoto(0f, UpdateMode.Goto, false, false);
            if (!active) return;
            isComplete = false;
            completedLoops = 0;
            position = 0f;
            OnRewound();
            if (includeDelay)
            {
                elapsedDelay = 0f;
                delayComplete = delay <= 0f;
            }
            if (fireRewind && moved) Fire(onRewind);
        }

        internal virtual void OnRewound()
        {
        }

        internal void RestartInternal(bool includeDelay, float changeDelayTo)
        {
            if (!active) return;
            RewindInternal(includeDelay, false);
            if (!active) return;
            if (changeDelayTo >= 0f) SetDelayInternal(changeDelayTo);
            isBackwards = false;
            isPlaying = false;
            PlayInternal();
        }

        internal void GotoInternal(float to, bool andPlay)
        {
            if (!active) return;
            delayComplete = true;
            elapsedDelay = delay;
            bool forward = to >= FullPositionInternal;
            DoGoto(to, UpdateMode.Goto, true, forward && to > 0f);
            if (!active) return;
            if (andPlay) PlayInternal();
            else isPlaying = false;
        }

        internal float EasedRatio(float ratio)
        {
            return EaseCurves.Evaluate(easeType, ratio, easeOvershootOrAmplitude, easePeriod, customEase, easeCurve);
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
        }

        /// <summary>Turns the tween into a From tween: it jumps to its end value and goes back to where it was.</summary>
        internal abstract void SetFrom(bool relative);
    }
}
