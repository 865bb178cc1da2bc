// Stand-in for DOTween's Sequence: a timeline of nested tweens, intervals and callbacks. Each
// nested tween takes its start value when the timeline first reaches it. DOTween is not available
// here.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        internal sealed class Item
        {
            public Tween tween;
            public TweenCallback callback;
            public float start;
            public int order;
        }

        internal readonly List<Item> items = new List<Item>();
        internal float lastTweenInsertTime;
        int nextOrder;
        bool freshLoop = true;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal bool Locked
        {
            get { return startupDone || !active || sequenceParent != null && sequenceParent.startupDone; }
        }

        static float Span(Tween t)
        {
            return t.delay + t.duration * (t.loops < 0 ? 1 : t.loops);
        }

        internal void InsertTween(float at, Tween t)
        {
            if (Locked || t == null || !t.active || t.sequenceParent != null || ReferenceEquals(t, this)) return;
            if (at < 0f) at = 0f;
            TweenManager.Remove(t);
            t.sequenceParent = this;
            t.isPlaying = false;
            if (t.loops < 0) t.loops = 1;
            items.Add(new Item { tween = t, start = at, order = nextOrder++ });
            lastTweenInsertTime = at;
            float end = at + Span(t);
            if (end > duration) duration = end;
        }

        internal void InsertCallbackAt(float at, TweenCallback callback)
        {
            if (Locked || callback == null) return;
            if (at < 0f) at = 0f;
            items.Add(new Item { callback = callback, start = at, order = nextOrder++ });
            if (at > duration) duration = at;
        }

        internal void Shift(float by)
        {
            foreach (Item it in items) it.start += by;
            duration += by;
            lastTweenInsertTime += by;
        }

        internal void PrependTween(Tween t)
        {
            if (Locked || t == null || !t.active || t.sequenceParent != null) return;
            Shift(Span(t));
            InsertTween(0f, t);
        }

        internal override bool Startup()
        {
            items.Sort((a, b) => a.start != b.start ? a.start.CompareTo(b.start) : a.order.CompareTo(b.order));
            freshLoop = true;
            return true;
        }

        internal override void OnRewound()
        {
            freshLoop = true;
        }

        internal override void KillChildren()
        {
            foreach (Item it in items)
            {
                if (it.tween != null) it.tween.KillSilently();
            }
        }

        void LoopState(int loopsDone, float pos, bool complete, out int loopIndex, out float eff)
        {
            if (complete)
            {
                loopIndex = loopsDone > 0 ? loopsDone - 1 : 0;
                pos = duration;
            }
            else
            {
                loopIndex = loopsDone;
            }
            eff = loopType == LoopType.Yoyo && loopIndex % 2 == 1 ? duration - pos : pos;
        }

        float LoopStartEff(int loopIndex)
        {
            return loopType == LoopType.Yoyo && loopIndex % 2 == 1 ? duration : 0f;
        }

        float LoopEndEff(int loopIndex)
        {
            return loopType == LoopType.Yoyo && loopIndex % 2 == 1 ? 0f : duration;
        }

        internal override void ApplyProgress(int prevCompletedLoops, float prevPosition, bool prevComplete, UpdateMode mode, bool fireCallbacks)
        {
            int fromLoop;
            float fromEff;
            int toLoop;
            float toEff;
            LoopState(prevCompletedLoops, prevPosition, prevComplete, out fromLoop, out fromEff);
            LoopState(completedLoops, position, isComplete, out toLoop, out toEff);
            if (duration <= 0f)
            {
                Segment(0f, 0f, true, mode, fireCallbacks);
                return;
            }
            if (fromLoop == toLoop)
            {
                Segment(fromEff, toEff, toEff >= fromEff, mode, fireCallbacks);
                return;
            }
            if (toLoop > fromLoop)
            {
                if (!Segment(fromEff, LoopEndEff(fromLoop), LoopEndEff(fromLoop) >= fromEff, mode, fireCallbacks)) return;
                for (int li = fromLoop + 1; li <= toLoop; li++)
                {
                    if (loopType != LoopType.Yoyo)
                    {
                        if (!Segment(duration, 0f, false, mode, false)) return;
                        freshLoop = true;
                    }
                    float end = li == toLoop ? toEff : LoopEndEff(li);
                    float begin = LoopStartEff(li);
                    if (!Segment(begin, end, end >= begin, mode, fireCallbacks)) return;
                }
                return;
            }
            if (!Segment(fromEff, LoopStartEff(fromLoop), LoopStartEff(fromLoop) >= fromEff, mode, fireCallbacks)) return;
            for (int li = fromLoop - 1; li >= toLoop; li--)
            {
                if (loopType != LoopType.Yoyo)
                {
                    freshLoop = true;
                    if (!Segment(0f, duration, true, mode, false)) return;
                }
                float begin = LoopEndEff(li);
                float end = li == toLoop ? toEff : LoopStartEff(li);
                if (!Segment(begin, end, end >= begin, mode, fireCallbacks)) return;
            }
        }

        /// <summary>Moves the timeline inside one loop from one time to another. False when the sequence got killed.</summary>
        bool Segment(float from, float to, bool forward, UpdateMode mode, bool fireCallbacks)
        {
            if (forward)
            {
                bool inclusive = freshLoop;
                freshLoop = false;
                foreach (Item it in items.ToArray())
                {
                    if (!active) return false;
                    if (it.callback != null)
                    {
                        bool crossed = inclusive ? it.start >= from && it.start <= to : it.start > from && it.start <= to;
                        if (crossed && fireCallbacks)
                        {
                            if (!Fire(it.callback)) return false;
                        }
                        continue;
                    }
                    Tween t = it.tween;
                    if (!t.active) continue;
                    float begin = it.start + t.delay;
                    if (to < begin) continue;
                    float span = t.duration * t.loops;
                    float childTo = to - begin;
                    if (childTo > span) childTo = span;
                    if (t.startupDone && (t.isComplete || t.FullPositionInternal == childTo && t.playedOnce)) continue;
                    if (t.TargetDestroyed())
                    {
                        t.KillSilently();
                        continue;
                    }
                    t.delayComplete = true;
                    t.DoGoto(childTo, mode == UpdateMode.Goto && !t.playedOnce ? UpdateMode.Update : mode, fireCallbacks, true);
                }
                return active;
            }
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (!active) return false;
                Item it = items[i];
                if (it.callback != null)
                {
                    if (fireCallbacks && mode == UpdateMode.Update && it.start < from && it.start >= to)
                    {
                        if (!Fire(it.callback)) return false;
                    }
                    continue;
                }
                Tween t = it.tween;
                if (!t.active || !t.startupDone) continue;
                float begin = it.start + t.delay;
                float span = t.duration * t.loops;
                float childTo = to - begin;
                if (childTo < 0f) childTo = 0f;
                if (childTo > span) childTo = span;
                if (!t.isComplete && t.FullPositionInternal == childTo && childTo > 0f) continue;
                if (!t.isComplete && t.FullPositionInternal <= 0f && childTo <= 0f) continue;
                if (t.TargetDestroyed())
                {
                    t.KillSilently();
                    continue;
                }
                t.DoGoto(childTo, mode == UpdateMode.Update ? UpdateMode.Goto : mode, fireCallbacks && mode == UpdateMode.Update, false);
            }
            return active;
        }
    }
}
