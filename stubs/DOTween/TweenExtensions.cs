// Stand-in for DOTween's TweenExtensions: controlling one tween (Play, Pause, Kill, Complete,
// Restart, Rewind, Goto, play direction), asking its state, and waiting for it in a coroutine.
// A tween nested in a Sequence is controlled through its Sequence, as in DOTween. DOTween is not
// available here.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        static bool Controllable(Tween t)
        {
            return t != null && t.active && t.sequenceParent == null;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (Controllable(t)) t.PlayInternal();
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (Controllable(t)) t.PauseInternal();
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (Controllable(t)) t.Kill(complete);
        }

        public static void Complete(this Tween t)
        {
            Complete(t, false);
        }

        public static void Complete(this Tween t, bool withCallbacks)
        {
            // The withCallbacks argument is ignored in this stub, so the call is the same
            // whichever value is passed. In DOTween the flag decides, for a Sequence, whether the
            // callbacks placed inside it fire while it jumps to the end.
            if (Controllable(t)) t.CompleteInternal(true);
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (Controllable(t)) t.RestartInternal(includeDelay, changeDelayTo);
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (Controllable(t)) t.RewindInternal(includeDelay, true);
        }

        public static void PlayForward(this Tween t)
        {
            if (!Controllable(t)) return;
            t.isBackwards = false;
            t.PlayInternal();
        }

        public static void PlayBackwards(this Tween t)
        {
            if (!Controllable(t)) return;
            t.isBackwards = true;
            t.PlayInternal();
        }

        public static void Flip(this Tween t)
        {
            if (Controllable(t)) t.isBackwards = !t.isBackwards;
        }

        public static void TogglePause(this Tween t)
        {
            if (!Controllable(t)) return;
            if (t.isPlaying) t.PauseInternal();
            else t.PlayInternal();
        }

        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (Controllable(t)) t.GotoInternal(to, andPlay);
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t.active && t.isComplete;
        }

        public static bool IsBackwards(this Tween t)
        {
            return t != null && t.active && t.isBackwards;
        }

        public static bool IsInitialized(this Tween t)
        {
            return t != null && t.active && t.startupDone;
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active) return 0f;
            return includeLoops ? t.TotalDuration : t.duration;
        }

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active) return 0f;
            return includeLoops ? t.FullPositionInternal : t.position;
        }

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active) return 0f;
            if (includeLoops)
            {
                float total = t.TotalDuration;
                return total > 0f && !float.IsInfinity(total) ? t.FullPositionInternal / total : (t.isComplete ? 1f : 0f);
            }
            return t.duration > 0f ? t.position / t.duration : (t.isComplete ? 1f : 0f);
        }

        public static int CompletedLoops(this Tween t)
        {
            return t != null && t.active ? t.completedLoops : 0;
        }

        public static int Loops(this Tween t)
        {
            return t != null && t.active ? t.loops : 0;
        }

        public static float Delay(this Tween t)
        {
            return t != null && t.active ? t.delay : 0f;
        }

        /// <summary>For a coroutine: waits until the tween is complete or killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return new AsyncOperation(() => t == null || !t.active || t.isComplete);
        }

        /// <summary>For a coroutine: waits until the tween is killed.</summary>
        public static YieldInstruction WaitForKill(this Tween t)
        {
            return new AsyncOperation(() => t == null || !t.active);
        }
    }
}
