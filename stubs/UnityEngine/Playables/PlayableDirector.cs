// Stand-in for Unity's UnityEngine.Playables (PlayableDirector, PlayableAsset and their enums): the
// director keeps its asset, time and play state; Play runs its time on with game time over the
// asset's duration and raises stopped at the end unless it loops or holds. No timeline is evaluated.
// Unity is not available here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1, Delayed = 2 }
    public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }
    public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }

    public interface IPlayableAsset
    {
        double duration { get; }
    }

    public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        /// <summary>
        /// The base duration here is a fixed 1.0 second, whereas Unity's PlayableAsset reports an
        /// infinite duration unless a subclass overrides it.
        /// </summary>
        public virtual double duration { get { return 1.0; } }
    }

    public sealed class PlayableDirector : Behaviour
    {
        static readonly List<PlayableDirector> active = new List<PlayableDirector>();
        static bool hooked;

        readonly Dictionary<Object, Object> bindings = new Dictionary<Object, Object>();
        PlayState stateValue = PlayState.Paused;
        double timeValue;
        float lastTick;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.Hold;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public bool playOnAwake { get; set; } = true;
        public double initialTime { get; set; }

        public PlayState state
        {
            get { return stateValue; }
        }

        public double duration
        {
            get { return playableAsset == null ? 0.0 : playableAsset.duration; }
        }

        public double time
        {
            get { return timeValue; }
            set { timeValue = value; }
        }

        public void Play()
        {
            Play(playableAsset);
        }

        public void Play(PlayableAsset asset)
        {
            playableAsset = asset;
            stateValue = PlayState.Playing;
            lastTick = timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledTime : Time.time;
            if (!active.Contains(this)) active.Add(this);
            if (!hooked)
            {
                hooked = true;
                EngineLoop.FrameStarted += TickAll;
            }
            if (played != null) played(this);
        }

        public void Play(PlayableAsset asset, DirectorWrapMode mode)
        {
            extrapolationMode = mode;
            Play(asset);
        }

        public void Pause()
        {
            if (stateValue != PlayState.Playing) return;
            stateValue = PlayState.Paused;
            if (paused != null) paused(this);
        }

        public void Resume()
        {
            if (stateValue == PlayState.Playing) return;
            stateValue = PlayState.Playing;
            lastTick = Time.time;
            if (!active.Contains(this)) active.Add(this);
        }

        public void Stop()
        {
            bool wasOn = stateValue == PlayState.Playing || active.Contains(this);
            stateValue = PlayState.Paused;
            timeValue = initialTime;
            active.Remove(this);
            if (wasOn && stopped != null) stopped(this);
        }

        /// <summary>
        /// Does nothing in this stub; Unity's Evaluate applies the timeline at the current time, so
        /// bound objects here never change with time.
        /// </summary>
        public void Evaluate()
        {
        }

        public void RebuildGraph()
        {
        }

        public void DeferredEvaluate()
        {
        }

        public void SetGenericBinding(Object key, Object value)
        {
            if (key != null) bindings[key] = value;
        }

        public Object GetGenericBinding(Object key)
        {
            Object v;
            return key != null && bindings.TryGetValue(key, out v) ? v : null;
        }

        public void ClearGenericBinding(Object key)
        {
            if (key != null) bindings.Remove(key);
        }

        static void TickAll()
        {
            foreach (PlayableDirector d in active.ToArray())
            {
                if (d == null)
                {
                    active.Remove(d);
                    continue;
                }
                d.Tick();
            }
        }

        void Tick()
        {
            if (stateValue != PlayState.Playing || timeUpdateMode == DirectorUpdateMode.Manual) return;
            // DSPClock is read as game time here, while Unity drives such a director from the
            // audio DSP clock.
            float now = timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledTime : Time.time;
            timeValue += now - lastTick;
            lastTick = now;
            double len = duration;
            if (timeValue < len) return;
            if (extrapolationMode == DirectorWrapMode.Loop && len > 0)
            {
                timeValue %= len;
            }
            else if (extrapolationMode == DirectorWrapMode.Hold)
            {
                timeValue = len;
            }
            else
            {
                Stop();
            }
        }
    }
}
