// Stand-in for Spine's AnimationState, AnimationStateData and TrackEntry: tracks of queued
// animations with their timing (delay, loop, time scale, track end) and the Start, Interrupt, End,
// Dispose, Complete and Event notifications, without posing any bones (animations carry no
// timelines here). A replaced entry ends at once instead of after a mix. The Spine runtime is not
// available here.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationStateData
    {
        internal SkeletonData skeletonData;
        readonly Dictionary<KeyValuePair<Animation, Animation>, float> animationToMixTime = new Dictionary<KeyValuePair<Animation, Animation>, float>();
        internal float defaultMix;

        public AnimationStateData(SkeletonData skeletonData)
        {
            if (skeletonData == null) throw new ArgumentException("skeletonData cannot be null.", "skeletonData");
            this.skeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get { return skeletonData; } }
        public float DefaultMix { get { return defaultMix; } set { defaultMix = value; } }

        public void SetMix(string fromName, string toName, float duration)
        {
            SetMix(skeletonData.FindAnimation(fromName), skeletonData.FindAnimation(toName), duration);
        }

        public void SetMix(Animation from, Animation to, float duration)
        {
            if (from == null) throw new ArgumentNullException("from", "from cannot be null.");
            if (to == null) throw new ArgumentNullException("to", "to cannot be null.");
            animationToMixTime[new KeyValuePair<Animation, Animation>(from, to)] = duration;
        }

        public float GetMix(Animation from, Animation to)
        {
            if (from == null) throw new ArgumentNullException("from", "from cannot be null.");
            if (to == null) throw new ArgumentNullException("to", "to cannot be null.");
            float duration;
            if (animationToMixTime.TryGetValue(new KeyValuePair<Animation, Animation>(from, to), out duration)) return duration;
            return defaultMix;
        }
    }

    public class AnimationState
    {
        static readonly Animation EmptyAnimation = new Animation("<empty>", 0f);

        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        public event TrackEntryEventDelegate Event;

        enum EventType
        {
            Start,
            Interrupt,
            End,
            Dispose,
            Complete,
            Event,
        }

        struct QueuedEvent
        {
            public EventType type;
            public TrackEntry entry;
            public Spine.Event e;
        }

        internal AnimationStateData data;
        readonly ExposedList<TrackEntry> tracks = new ExposedList<TrackEntry>();
        readonly List<QueuedEvent> queue = new List<QueuedEvent>();
        bool drainDisabled;
        float timeScale = 1f;

        public AnimationState(AnimationStateData data)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            this.data = data;
        }

        public AnimationStateData Data
        {
            get { return data; }
            set
            {
                if (value == null) throw new ArgumentNullException("data", "data cannot be null.");
                data = value;
            }
        }

        /// <summary>The list of tracks that have had animations, which may contain null entries
        /// for tracks that currently have no animation.</summary>
        public ExposedList<TrackEntry> Tracks { get { return tracks; } }

        /// <summary>Multiplier for the delta time when the animation state is updated.</summary>
        public float TimeScale { get { return timeScale; } set { timeScale = value; } }

        /// <summary>Advances the track times by delta seconds (scaled by TimeScale and each
        /// entry's TimeScale), waits out delays, moves to the next queued entry once its delay is
        /// reached, and clears a track whose entry reached its TrackEnd.</summary>
        public void Update(float delta)
        {
            delta *= timeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks.Items[i];
                if (current == null) continue;
                current.animationLast = current.nextAnimationLast;
                current.trackLast = current.nextTrackLast;
                float currentDelta = delta * current.timeScale;
                if (current.delay > 0f)
                {
                    current.delay -= currentDelta;
                    if (current.delay > 0f) continue;
                    currentDelta = -current.delay;
                    current.delay = 0f;
                }
                TrackEntry next = current.next;
                if (next != null)
                {
                    // When the next entry's delay is passed, it becomes current; the time past the
                    // delay goes to it.
                    float nextTime = current.trackLast - next.delay;
                    if (nextTime >= 0f)
                    {
                        next.delay = 0f;
                        next.trackTime += current.timeScale == 0f ? 0f : (nextTime / current.timeScale + delta) * next.timeScale;
                        current.trackTime += currentDelta;
                        SetCurrent(i, next, true);
                        continue;
                    }
                }
                else if (current.trackLast >= current.trackEnd)
                {
                    // The track's end is reached with nothing queued: the track is cleared.
                    tracks.Items[i] = null;
                    Enqueue(EventType.End, current);
                    DisposeNext(current);
                    continue;
                }
                current.trackTime += currentDelta;
            }
            Drain();
        }

        /// <summary>Applies the current entries: nothing is posed (no timelines), but here each
        /// entry's animation time is taken and Complete is queued when a non-looping entry reaches
        /// its end, or a looping one wraps around. Returns true if any entry was applied.</summary>
        public bool Apply(Skeleton skeleton)
        {
            if (skeleton == null) throw new ArgumentNullException("skeleton", "skeleton cannot be null.");
            bool applied = false;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks.Items[i];
                if (current == null || current.delay > 0f) continue;
                applied = true;
                float animationTime = current.AnimationTime;
                QueueComplete(current, animationTime);
                current.nextAnimationLast = animationTime;
                current.nextTrackLast = current.trackTime;
            }
            Drain();
            return applied;
        }

        void QueueComplete(TrackEntry entry, float animationTime)
        {
            float duration = entry.animationEnd - entry.animationStart;
            bool complete;
            if (entry.loop)
            {
                complete = duration == 0f || (entry.trackLast % duration) > (entry.trackTime % duration);
            }
            else
            {
                complete = animationTime >= entry.animationEnd && entry.animationLast < entry.animationEnd;
            }
            if (complete) Enqueue(EventType.Complete, entry);
        }

        /// <summary>Removes all animations from all tracks.</summary>
        public void ClearTracks()
        {
            bool oldDrainDisabled = drainDisabled;
            drainDisabled = true;
            for (int i = 0, n = tracks.Count; i < n; i++) ClearTrack(i);
            tracks.Clear();
            drainDisabled = oldDrainDisabled;
            Drain();
        }

        /// <summary>Removes all animations from the track; End fires for the current entry and
        /// Dispose for the queued ones.</summary>
        public void ClearTrack(int trackIndex)
        {
            if (trackIndex >= tracks.Count) return;
            TrackEntry current = tracks.Items[trackIndex];
            if (current == null) return;
            Enqueue(EventType.End, current);
            DisposeNext(current);
            tracks.Items[trackIndex] = null;
            Drain();
        }

        void SetCurrent(int index, TrackEntry current, bool interrupt)
        {
            TrackEntry from = ExpandToIndex(index);
            tracks.Items[index] = current;
            if (from != null && interrupt) Enqueue(EventType.Interrupt, from);
            Enqueue(EventType.Start, current);
            if (from != null) Enqueue(EventType.End, from);
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.skeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            return SetAnimation(trackIndex, animation, loop);
        }

        /// <summary>Sets the current animation for a track, discarding any queued animations.
        /// The returned entry's handlers are told of its Complete and End.</summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException("animation", "animation cannot be null.");
            bool interrupt = true;
            TrackEntry current = ExpandToIndex(trackIndex);
            if (current != null)
            {
                if (current.nextTrackLast == -1f)
                {
                    // An entry that was never applied is replaced outright.
                    tracks.Items[trackIndex] = null;
                    Enqueue(EventType.Interrupt, current);
                    Enqueue(EventType.End, current);
                    DisposeNext(current);
                    current = null;
                    interrupt = false;
                }
                else
                {
                    DisposeNext(current);
                }
            }
            TrackEntry entry = NewEntry(trackIndex, animation, loop, current);
            SetCurrent(trackIndex, entry, interrupt);
            Drain();
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Animation animation = data.skeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            return AddAnimation(trackIndex, animation, loop, delay);
        }

        /// <summary>Queues an animation after the track's last entry. A delay of 0 or less is
        /// counted from the end of the previous entry (its current loop for a looping one).</summary>
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException("animation", "animation cannot be null.");
            TrackEntry last = ExpandToIndex(trackIndex);
            if (last != null)
            {
                while (last.next != null) last = last.next;
            }
            TrackEntry entry = NewEntry(trackIndex, animation, loop, last);
            if (last == null)
            {
                SetCurrent(trackIndex, entry, true);
                Drain();
            }
            else
            {
                last.next = entry;
                if (delay <= 0f)
                {
                    float duration = last.animationEnd - last.animationStart;
                    if (duration != 0f)
                    {
                        if (last.loop) delay += duration * (1 + (int)(last.trackTime / duration));
                        else delay += Math.Max(duration, last.trackTime);
                        delay -= data.GetMix(last.animation, animation);
                    }
                    else
                    {
                        delay = last.trackTime;
                    }
                }
            }
            entry.delay = delay;
            return entry;
        }

        /// <summary>Sets an empty animation that ends the track after mixDuration seconds.</summary>
        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            TrackEntry entry = SetAnimation(trackIndex, EmptyAnimation, false);
            entry.mixDuration = mixDuration;
            entry.trackEnd = mixDuration;
            return entry;
        }

        public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay)
        {
            if (delay <= 0f) delay -= mixDuration;
            TrackEntry entry = AddAnimation(trackIndex, EmptyAnimation, false, delay);
            entry.mixDuration = mixDuration;
            entry.trackEnd = mixDuration;
            return entry;
        }

        public void SetEmptyAnimations(float mixDuration)
        {
            bool oldDrainDisabled = drainDisabled;
            drainDisabled = true;
            for (int i = 0, n = tracks.Count; i < n; i++)
            {
                TrackEntry current = tracks.Items[i];
                if (current != null) SetEmptyAnimation(current.trackIndex, mixDuration);
            }
            drainDisabled = oldDrainDisabled;
            Drain();
        }

        TrackEntry ExpandToIndex(int index)
        {
            if (index < 0) throw new ArgumentOutOfRangeException("index", "index must be >= 0.");
            if (index < tracks.Count) return tracks.Items[index];
            while (tracks.Count <= index) tracks.Add(null);
            return null;
        }

        TrackEntry NewEntry(int trackIndex, Animation animation, bool loop, TrackEntry last)
        {
            TrackEntry entry = new TrackEntry();
            entry.trackIndex = trackIndex;
            entry.animation = animation;
            entry.loop = loop;
            entry.animationStart = 0f;
            entry.animationEnd = animation.Duration;
            entry.animationLast = -1f;
            entry.nextAnimationLast = -1f;
            entry.delay = 0f;
            entry.trackTime = 0f;
            entry.trackLast = -1f;
            entry.nextTrackLast = -1f;
            entry.trackEnd = float.MaxValue;
            entry.timeScale = 1f;
            entry.alpha = 1f;
            entry.mixTime = 0f;
            entry.mixDuration = last == null ? 0f : data.GetMix(last.animation, animation);
            return entry;
        }

        void DisposeNext(TrackEntry entry)
        {
            TrackEntry next = entry.next;
            while (next != null)
            {
                Enqueue(EventType.Dispose, next);
                next = next.next;
            }
            entry.next = null;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            if (trackIndex < 0 || trackIndex >= tracks.Count) return null;
            return tracks.Items[trackIndex];
        }

        void Enqueue(EventType type, TrackEntry entry, Spine.Event e = null)
        {
            queue.Add(new QueuedEvent { type = type, entry = entry, e = e });
        }

        /// <summary>Tells the handlers of the queued notifications, in order: the entry's own
        /// first, then the state's. Handlers may set or add animations; what they cause is told in
        /// the same pass.</summary>
        void Drain()
        {
            if (drainDisabled) return;
            drainDisabled = true;
            int i = 0;
            try
            {
                for (; i < queue.Count; i++)
                {
                    QueuedEvent q = queue[i];
                    TrackEntry entry = q.entry;
                    switch (q.type)
                    {
                        case EventType.Start:
                            entry.OnStart();
                            if (Start != null) Start(entry);
                            break;
                        case EventType.Interrupt:
                            entry.OnInterrupt();
                            if (Interrupt != null) Interrupt(entry);
                            break;
                        case EventType.End:
                            entry.OnEnd();
                            if (End != null) End(entry);
                            entry.OnDispose();
                            if (Dispose != null) Dispose(entry);
                            entry.ClearHandlers();
                            break;
                        case EventType.Dispose:
                            entry.OnDispose();
                            if (Dispose != null) Dispose(entry);
                            entry.ClearHandlers();
                            break;
                        case EventType.Complete:
                            entry.OnComplete();
                            if (Complete != null) Complete(entry);
                            break;
                        case EventType.Event:
                            entry.OnEvent(q.e);
                            if (Event != null) Event(entry, q.e);
                            break;
                    }
                }
                queue.Clear();
            }
            finally
            {
                // A handler that throws ends this pass (as an exception ends a Unity Update); the
                // notifications after it are still told on the next pass.
                if (queue.Count > 0) queue.RemoveRange(0, Math.Min(i + 1, queue.Count));
                drainDisabled = false;
            }
        }

        public override string ToString()
        {
            var names = new List<string>();
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks.Items[i];
                if (entry != null) names.Add(entry.ToString());
            }
            return names.Count == 0 ? "<none>" : string.Join(", ", names);
        }
    }

    /// <summary>The settings and timing of one animation on a track.</summary>
    public class TrackEntry
    {
        internal Animation animation;
        internal TrackEntry next;
        internal int trackIndex;
        internal bool loop, holdPrevious;
        internal float eventThreshold, attachmentThreshold, drawOrderThreshold;
        internal float animationStart, animationEnd, animationLast, nextAnimationLast;
        internal float delay, trackTime, trackLast, nextTrackLast, trackEnd, timeScale = 1f;
        internal float alpha = 1f, mixTime, mixDuration;

        public event AnimationState.TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        public event AnimationState.TrackEntryEventDelegate Event;

        internal void OnStart() { if (Start != null) Start(this); }
        internal void OnInterrupt() { if (Interrupt != null) Interrupt(this); }
        internal void OnEnd() { if (End != null) End(this); }
        internal void OnDispose() { if (Dispose != null) Dispose(this); }
        internal void OnComplete() { if (Complete != null) Complete(this); }
        internal void OnEvent(Spine.Event e) { if (Event != null) Event(this, e); }

        internal void ClearHandlers()
        {
            Start = null;
            Interrupt = null;
            End = null;
            Dispose = null;
            Complete = null;
            Event = null;
        }

        public int TrackIndex { get { return trackIndex; } }
        public Animation Animation { get { return animation; } }
        public bool Loop { get { return loop; } set { loop = value; } }

        /// <summary>Seconds to wait before this entry becomes current (for a queued entry,
        /// counted in the previous entry's track time).</summary>
        public float Delay { get { return delay; } set { delay = value; } }

        /// <summary>Seconds this entry has been current, scaled by TimeScale.</summary>
        public float TrackTime { get { return trackTime; } set { trackTime = value; } }

        public float TrackEnd { get { return trackEnd; } set { trackEnd = value; } }
        public float AnimationStart { get { return animationStart; } set { animationStart = value; } }
        public float AnimationEnd { get { return animationEnd; } set { animationEnd = value; } }

        public float AnimationLast
        {
            get { return animationLast; }
            set
            {
                animationLast = value;
                nextAnimationLast = value;
            }
        }

        /// <summary>The track time mapped into the animation: wrapped for a looping entry, held
        /// at AnimationEnd for one that is done.</summary>
        public float AnimationTime
        {
            get
            {
                if (loop)
                {
                    float duration = animationEnd - animationStart;
                    if (duration == 0f) return animationStart;
                    return (trackTime % duration) + animationStart;
                }
                return Math.Min(trackTime + animationStart, animationEnd);
            }
        }

        public float TimeScale { get { return timeScale; } set { timeScale = value; } }
        public float Alpha { get { return alpha; } set { alpha = value; } }
        public float EventThreshold { get { return eventThreshold; } set { eventThreshold = value; } }
        public float AttachmentThreshold { get { return attachmentThreshold; } set { attachmentThreshold = value; } }
        public float DrawOrderThreshold { get { return drawOrderThreshold; } set { drawOrderThreshold = value; } }
        public TrackEntry Next { get { return next; } }

        /// <summary>True once at least one loop (or the whole animation) has played.</summary>
        public bool IsComplete { get { return trackTime >= animationEnd - animationStart; } }

        public float MixTime { get { return mixTime; } set { mixTime = value; } }
        public float MixDuration { get { return mixDuration; } set { mixDuration = value; } }
        public TrackEntry MixingFrom { get { return null; } }
        public TrackEntry MixingTo { get { return null; } }
        public bool HoldPrevious { get { return holdPrevious; } set { holdPrevious = value; } }

        public void ResetRotationDirections()
        {
        }

        public override string ToString()
        {
            return animation == null ? "<none>" : animation.Name;
        }
    }
}
