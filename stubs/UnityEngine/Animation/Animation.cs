// Stand-in for Unity's legacy Animation component, AnimationClip, AnimationState and AnimationEvent:
// the component keeps its clips and per-clip states; Play, CrossFade and Stop set which state is
// playing, and a state that does not loop stops once its clip length has passed in game time. No
// curves are sampled. Unity is not available here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public float time { get; set; }
        public SendMessageOptions messageOptions { get; set; }
        public AnimationState animationState { get; internal set; }
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

        public AnimationClip()
        {
        }

        public float length { get; internal set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        /// <summary>
        /// Always false in this stub; in Unity, empty is true for a clip that has no curves.
        /// </summary>
        public bool empty { get { return false; } }
        public Bounds localBounds { get; set; }

        public AnimationEvent[] events
        {
            get { return eventList.ToArray(); }
            set
            {
                eventList.Clear();
                if (value != null) eventList.AddRange(value);
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt != null) eventList.Add(evt);
        }

        /// <summary>
        /// SetCurve does nothing here, so the clip keeps no curve data; Unity stores the curve on
        /// the clip.
        /// </summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
        }

        public void ClearCurves()
        {
        }

        /// <summary>
        /// SampleAnimation does nothing here; Unity applies the clip's pose at the given time to
        /// the game object.
        /// </summary>
        public void SampleAnimation(GameObject go, float time)
        {
        }
    }

    public sealed class AnimationState
    {
        internal Animation owner;
        internal bool playing;
        internal float startTime;
        internal float startOffset;

        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get { return playing; } set { playing = value; if (value) startTime = Time.time; } }
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }

        public float length
        {
            get { return clip == null ? 1f : clip.length; }
        }

        public float time
        {
            get { return playing ? startOffset + (Time.time - startTime) * speed : startOffset; }
            set
            {
                startOffset = value;
                startTime = Time.time;
            }
        }

        public float normalizedTime
        {
            get { return length <= 0f ? 0f : time / length; }
            set { time = value * length; }
        }

        public float normalizedSpeed
        {
            get { return length <= 0f ? 0f : speed / length; }
            set { speed = value * length; }
        }

        internal WrapMode EffectiveWrap
        {
            get
            {
                if (wrapMode != WrapMode.Default) return wrapMode;
                if (owner != null && owner.wrapMode != WrapMode.Default) return owner.wrapMode;
                return clip != null ? clip.wrapMode : WrapMode.Default;
            }
        }

        /// <summary>Ends the state when its clip has run through and it does not loop.</summary>
        internal bool Running
        {
            get
            {
                if (!playing) return false;
                WrapMode w = EffectiveWrap;
                if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
                if (speed >= 0f ? time >= length : time <= 0f)
                {
                    playing = false;
                    startOffset = 0f;
                    return false;
                }
                return true;
            }
        }

        public void AddMixingTransform(Transform mix)
        {
        }

        public void AddMixingTransform(Transform mix, bool recursive)
        {
        }

        public void RemoveMixingTransform(Transform mix)
        {
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationClip defaultClip;

        public AnimationClip clip
        {
            get { return defaultClip; }
            set
            {
                defaultClip = value;
                if (value != null && Find(value.name) == null) AddClip(value, value.name);
            }
        }

        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public Bounds localBounds { get; set; }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states)
                {
                    if (s.Running) return true;
                }
                return false;
            }
        }

        public AnimationState this[string name]
        {
            get { return Find(name); }
        }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in states)
            {
                if (s.name == name) return s;
            }
            return null;
        }

        /// <summary>A state asked for by name that has no clip yet gets a placeholder clip, since clip data is not shipped.</summary>
        AnimationState FindOrPlaceholder(string name)
        {
            AnimationState s = Find(name);
            if (s != null || string.IsNullOrEmpty(name)) return s;
            // An unknown name makes a new placeholder state here, so Play and Blend succeed for
            // any name that is not empty. Unity instead logs a warning and Play returns false.
            AddClip(new AnimationClip { name = name }, name);
            return Find(name);
        }

        public int GetClipCount()
        {
            return states.Count;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = Find(name);
            return s == null ? null : s.clip;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            AnimationState old = Find(newName);
            if (old != null) states.Remove(old);
            states.Add(new AnimationState { owner = this, clip = clip, name = newName });
        }

        /// <summary>
        /// The frame range and loop frame are ignored here and the whole clip is added; Unity
        /// builds a new clip from that frame range.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame)
        {
            AddClip(clip, newName);
        }

        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame)
        {
            AddClip(clip, newName);
        }

        public void RemoveClip(AnimationClip clip)
        {
            states.RemoveAll(s => s.clip == clip);
        }

        public void RemoveClip(string clipName)
        {
            states.RemoveAll(s => s.name == clipName);
        }

        public bool Play()
        {
            return Play(PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            if (defaultClip == null) return false;
            return Play(defaultClip.name, mode);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState target = FindOrPlaceholder(animation);
            if (target == null) return false;
            foreach (AnimationState s in states)
            {
                if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer)) s.playing = false;
            }
            target.playing = true;
            target.startOffset = target.speed >= 0f ? 0f : target.length;
            target.startTime = Time.time;
            return true;
        }

        /// <summary>
        /// CrossFade overloads ignore fadeLength and switch at once, as Play does; Unity fades the
        /// weights over the given time.
        /// </summary>
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            Play(animation, mode);
        }

        /// <summary>
        /// The weight is set at once and fadeLength is ignored; Unity fades the weight toward
        /// targetWeight.
        /// </summary>
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            AnimationState s = FindOrPlaceholder(animation);
            if (s == null) return;
            s.weight = targetWeight;
            if (!s.playing) s.enabled = true;
        }

        /// <summary>
        /// The queue mode is ignored and the animation starts at once; Unity with CompleteOthers
        /// waits for the other animations to finish before it starts.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            Play(animation, mode);
            return Find(animation);
        }

        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            return PlayQueued(animation, queue, mode);
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.Running;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.playing = false;
                s.startOffset = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = Find(name);
            if (s == null) return;
            s.playing = false;
            s.startOffset = 0f;
        }

        public void Rewind()
        {
            foreach (AnimationState s in states) s.time = 0f;
        }

        public void Rewind(string name)
        {
            AnimationState s = Find(name);
            if (s != null) s.time = 0f;
        }

        /// <summary>
        /// Sample and SyncLayer do nothing here; Unity samples or syncs the states.
        /// </summary>
        public void Sample()
        {
        }

        public void SyncLayer(int layer)
        {
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }
    }
}
