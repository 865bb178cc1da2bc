// Stand-in for Unity's ParticleSystem (with its main, emission and shape modules, MinMaxCurve and
// MinMaxGradient) and ParticleSystemRenderer: the system keeps its settings and a play / pause /
// stop state (Play and Stop reach child systems when asked); a system that does not loop stops once
// its duration has passed in game time. No particles are simulated. Unity is not available here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
    public enum ParticleSystemStopAction { None = 0, Disable = 1, Destroy = 2, Callback = 3 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    /// <summary>
    /// Only some of Unity's shape types are declared here; Unity has more, such as donut, sprite
    /// and skinned-mesh shapes.
    /// </summary>
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, Circle = 10, Edge = 12, Rectangle = 18 }
    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4, None = 5 }
    public enum ParticleSystemSortMode { None = 0, Distance = 1, OldestInFront = 2, YoungestInFront = 3 }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }
            public AnimationCurve curve { get; set; }
            public AnimationCurve curveMin { get; set; }
            public AnimationCurve curveMax { get; set; }

            public MinMaxCurve(float constant)
            {
                this = default(MinMaxCurve);
                mode = ParticleSystemCurveMode.Constant;
                this.constant = constant;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                this = default(MinMaxCurve);
                mode = ParticleSystemCurveMode.TwoConstants;
                constantMin = min;
                constantMax = max;
            }

            public MinMaxCurve(float multiplier, AnimationCurve curve)
            {
                this = default(MinMaxCurve);
                mode = ParticleSystemCurveMode.Curve;
                curveMultiplier = multiplier;
                this.curve = curve;
            }

            public float Evaluate(float time)
            {
                return Evaluate(time, 1f);
            }

            public float Evaluate(float time, float lerpFactor)
            {
                switch (mode)
                {
                    case ParticleSystemCurveMode.TwoConstants: return Mathf.Lerp(constantMin, constantMax, lerpFactor);
                    case ParticleSystemCurveMode.Curve: return curve == null ? 0f : curve.Evaluate(time) * curveMultiplier;
                    case ParticleSystemCurveMode.TwoCurves: return Mathf.Lerp(curveMin == null ? 0f : curveMin.Evaluate(time), curveMax == null ? 0f : curveMax.Evaluate(time), lerpFactor) * curveMultiplier;
                    default: return constant;
                }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public Gradient gradient { get; set; }
            public Gradient gradientMin { get; set; }
            public Gradient gradientMax { get; set; }

            public MinMaxGradient(Color color)
            {
                this = default(MinMaxGradient);
                mode = ParticleSystemGradientMode.Color;
                this.color = color;
                colorMax = color;
            }

            public MinMaxGradient(Color min, Color max)
            {
                this = default(MinMaxGradient);
                mode = ParticleSystemGradientMode.TwoColors;
                colorMin = min;
                colorMax = max;
            }

            public MinMaxGradient(Gradient gradient)
            {
                this = default(MinMaxGradient);
                mode = ParticleSystemGradientMode.Gradient;
                this.gradient = gradient;
            }

            public Color Evaluate(float time)
            {
                return Evaluate(time, 1f);
            }

            /// <summary>
            /// TwoGradients and RandomColor fall to the default here and return color, whereas
            /// Unity evaluates the gradients for those modes.
            /// </summary>
            public Color Evaluate(float time, float lerpFactor)
            {
                switch (mode)
                {
                    case ParticleSystemGradientMode.TwoColors: return Color.Lerp(colorMin, colorMax, lerpFactor);
                    case ParticleSystemGradientMode.Gradient: return gradient == null ? Color.white : gradient.Evaluate(time);
                    default: return color;
                }
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }

            public static implicit operator MinMaxGradient(Gradient gradient)
            {
                return new MinMaxGradient(gradient);
            }
        }

        public struct Burst
        {
            public float time { get; set; }
            public MinMaxCurve count { get; set; }
            public int cycleCount { get; set; }
            public float repeatInterval { get; set; }

            public Burst(float time, short count)
            {
                this = default(Burst);
                this.time = time;
                this.count = count;
                cycleCount = 1;
            }

            public Burst(float time, float count)
            {
                this = default(Burst);
                this.time = time;
                this.count = count;
                cycleCount = 1;
            }
        }

        /// <summary>Settings shared by the module views; a module struct is a window onto its system, as in Unity.</summary>
        sealed class Settings
        {
            public float duration = 5f;
            public bool loop = true;
            public bool prewarm;
            public MinMaxCurve startDelay = 0f;
            public MinMaxCurve startLifetime = 5f;
            public MinMaxCurve startSpeed = 5f;
            public MinMaxCurve startSize = 1f;
            public MinMaxCurve startRotation = 0f;
            public MinMaxGradient startColor = Color.white;
            public MinMaxCurve gravityModifier = 0f;
            public float simulationSpeed = 1f;
            public bool playOnAwake = true;
            public int maxParticles = 1000;
            public bool useUnscaledTime;
            public ParticleSystemSimulationSpace simulationSpace;
            public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
            public ParticleSystemStopAction stopAction;
            public bool emissionEnabled = true;
            public MinMaxCurve rateOverTime = 10f;
            public MinMaxCurve rateOverDistance = 0f;
            public readonly List<Burst> bursts = new List<Burst>();
            public bool shapeEnabled = true;
            public ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
            public float radius = 1f;
            public float angle = 25f;
            public Vector3 scale = Vector3.one;
            public Vector3 position;
            public Vector3 rotation;
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;

            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            Settings s { get { return ps.settings; } }

            public float duration { get { return s.duration; } set { s.duration = value; } }
            public bool loop { get { return s.loop; } set { s.loop = value; } }
            public bool prewarm { get { return s.prewarm; } set { s.prewarm = value; } }
            public MinMaxCurve startDelay { get { return s.startDelay; } set { s.startDelay = value; } }
            /// <summary>
            /// Each Multiplier property here reads the constant and replaces the whole curve with a
            /// constant on set, so a Curve or TwoConstants value is lost; in Unity the multiplier
            /// scales the curve and setting it keeps its mode.
            /// </summary>
            public float startDelayMultiplier { get { return s.startDelay.constant; } set { s.startDelay = value; } }
            public MinMaxCurve startLifetime { get { return s.startLifetime; } set { s.startLifetime = value; } }
            public float startLifetimeMultiplier { get { return s.startLifetime.constant; } set { s.startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return s.startSpeed; } set { s.startSpeed = value; } }
            public float startSpeedMultiplier { get { return s.startSpeed.constant; } set { s.startSpeed = value; } }
            public MinMaxCurve startSize { get { return s.startSize; } set { s.startSize = value; } }
            public float startSizeMultiplier { get { return s.startSize.constant; } set { s.startSize = value; } }
            public MinMaxCurve startRotation { get { return s.startRotation; } set { s.startRotation = value; } }
            public MinMaxGradient startColor { get { return s.startColor; } set { s.startColor = value; } }
            public MinMaxCurve gravityModifier { get { return s.gravityModifier; } set { s.gravityModifier = value; } }
            public float simulationSpeed { get { return s.simulationSpeed; } set { s.simulationSpeed = value; } }
            public bool playOnAwake { get { return s.playOnAwake; } set { s.playOnAwake = value; } }
            public int maxParticles { get { return s.maxParticles; } set { s.maxParticles = value; } }
            public bool useUnscaledTime { get { return s.useUnscaledTime; } set { s.useUnscaledTime = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return s.simulationSpace; } set { s.simulationSpace = value; } }
            public ParticleSystemScalingMode scalingMode { get { return s.scalingMode; } set { s.scalingMode = value; } }
            public ParticleSystemStopAction stopAction { get { return s.stopAction; } set { s.stopAction = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;

            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get { return ps.settings.emissionEnabled; } set { ps.settings.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return ps.settings.rateOverTime; } set { ps.settings.rateOverTime = value; } }
            /// <summary>
            /// As with the main module's multipliers, setting this replaces rateOverTime with a
            /// constant instead of scaling the existing curve as Unity does.
            /// </summary>
            public float rateOverTimeMultiplier { get { return ps.settings.rateOverTime.constant; } set { ps.settings.rateOverTime = value; } }
            public MinMaxCurve rateOverDistance { get { return ps.settings.rateOverDistance; } set { ps.settings.rateOverDistance = value; } }
            public int burstCount { get { return ps.settings.bursts.Count; } }

            public void SetBursts(Burst[] bursts)
            {
                ps.settings.bursts.Clear();
                if (bursts != null) ps.settings.bursts.AddRange(bursts);
            }

            public int GetBursts(Burst[] bursts)
            {
                int n = Math.Min(bursts.Length, ps.settings.bursts.Count);
                for (int i = 0; i < n; i++) bursts[i] = ps.settings.bursts[i];
                return n;
            }

            public void SetBurst(int index, Burst burst) { ps.settings.bursts[index] = burst; }
            public Burst GetBurst(int index) { return ps.settings.bursts[index]; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;

            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get { return ps.settings.shapeEnabled; } set { ps.settings.shapeEnabled = value; } }
            public ParticleSystemShapeType shapeType { get { return ps.settings.shapeType; } set { ps.settings.shapeType = value; } }
            public float radius { get { return ps.settings.radius; } set { ps.settings.radius = value; } }
            public float angle { get { return ps.settings.angle; } set { ps.settings.angle = value; } }
            public Vector3 scale { get { return ps.settings.scale; } set { ps.settings.scale = value; } }
            public Vector3 position { get { return ps.settings.position; } set { ps.settings.position = value; } }
            public Vector3 rotation { get { return ps.settings.rotation; } set { ps.settings.rotation = value; } }
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
            public Color32 startColor { get; set; }
            public float startSize { get; set; }
            public float rotation { get; set; }
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startLifetime { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
        }

        readonly Settings settings = new Settings();
        bool playing;
        bool paused;
        bool emitting;
        float startedAt;
        float pausedTime;
        int emittedCount;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        [Obsolete("Use main.duration")] public float duration { get { return settings.duration; } }
        [Obsolete("Use main.loop")] public bool loop { get { return settings.loop; } set { settings.loop = value; } }
        [Obsolete("Use main.playOnAwake")] public bool playOnAwake { get { return settings.playOnAwake; } set { settings.playOnAwake = value; } }
        [Obsolete("Use main.startColor")] public Color startColor { get { return settings.startColor.color; } set { settings.startColor = value; } }
        [Obsolete("Use main.startSize")] public float startSize { get { return settings.startSize.constant; } set { settings.startSize = value; } }
        [Obsolete("Use main.startSpeed")] public float startSpeed { get { return settings.startSpeed.constant; } set { settings.startSpeed = value; } }
        [Obsolete("Use main.startLifetime")] public float startLifetime { get { return settings.startLifetime.constant; } set { settings.startLifetime = value; } }
        [Obsolete("Use main.startDelay")] public float startDelay { get { return settings.startDelay.constant; } set { settings.startDelay = value; } }
        [Obsolete("Use main.startRotation")] public float startRotation { get { return settings.startRotation.constant; } set { settings.startRotation = value; } }
        [Obsolete("Use main.gravityModifier")] public float gravityModifier { get { return settings.gravityModifier.constant; } set { settings.gravityModifier = value; } }
        [Obsolete("Use main.maxParticles")] public int maxParticles { get { return settings.maxParticles; } set { settings.maxParticles = value; } }
        [Obsolete("Use main.simulationSpeed")] public float playbackSpeed { get { return settings.simulationSpeed; } set { settings.simulationSpeed = value; } }
        [Obsolete("Use emission.enabled")] public bool enableEmission { get { return settings.emissionEnabled; } set { settings.emissionEnabled = value; } }
        [Obsolete("Use emission.rateOverTime")] public float emissionRate { get { return settings.rateOverTime.constant; } set { settings.rateOverTime = value; } }

        float Elapsed
        {
            get
            {
                if (paused) return pausedTime;
                if (!playing) return 0f;
                float now = settings.useUnscaledTime ? Time.unscaledTime : Time.time;
                return (now - startedAt) * settings.simulationSpeed;
            }
        }

        void Refresh()
        {
            if (!playing || paused || settings.loop) return;
            float life = settings.startLifetime.mode == ParticleSystemCurveMode.TwoConstants ? settings.startLifetime.constantMax : settings.startLifetime.constant;
            float delay = settings.startDelay.constant;
            if (Elapsed >= delay + settings.duration) emitting = false;
            if (Elapsed >= delay + settings.duration + life)
            {
                playing = false;
                emittedCount = 0;
            }
        }

        /// <summary>True from Play until Stop (and its particles have gone), or until a non-looping run is over.</summary>
        public bool isPlaying
        {
            get
            {
                Refresh();
                return playing && !paused;
            }
        }

        public bool isEmitting
        {
            get
            {
                Refresh();
                return playing && !paused && emitting;
            }
        }

        public bool isStopped
        {
            get
            {
                Refresh();
                return !playing && !paused;
            }
        }

        public bool isPaused
        {
            get { return paused; }
        }

        public float time
        {
            get
            {
                float t = Elapsed;
                return settings.loop && settings.duration > 0f ? t % settings.duration : Mathf.Min(t, settings.duration);
            }
            set
            {
                float now = settings.useUnscaledTime ? Time.unscaledTime : Time.time;
                startedAt = now - value / Mathf.Max(0.0001f, settings.simulationSpeed);
                pausedTime = value;
            }
        }

        public int particleCount
        {
            get
            {
                Refresh();
                // This is an estimate from rateOverTime times the elapsed time (capped by
                // startLifetime and maxParticles) plus emitted counts; Unity returns the number of
                // live particles. For example, a rate of 10 after 2 seconds with a 5 second
                // lifetime gives 20.
                return playing ? Math.Min(settings.maxParticles, emittedCount + (emitting && settings.emissionEnabled ? Math.Max(1, (int)(settings.rateOverTime.constant * Mathf.Min(Elapsed, settings.startLifetime.constant))) : 0)) : 0;
            }
        }

        /// <summary>
        /// The seed settings are only stored and have no effect, since nothing is random here.
        /// </summary>
        public bool useAutoRandomSeed { get; set; } = true;
        public uint randomSeed { get; set; }

        IEnumerable<ParticleSystem> Targets(bool withChildren)
        {
            if (!withChildren || gameObject == null)
            {
                yield return this;
                yield break;
            }
            foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) yield return p;
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Targets(withChildren)) p.PlayOne();
        }

        void PlayOne()
        {
            if (paused)
            {
                paused = false;
                time = pausedTime;
                return;
            }
            Refresh();
            if (playing && emitting) return;
            playing = true;
            emitting = true;
            startedAt = settings.useUnscaledTime ? Time.unscaledTime : Time.time;
        }

        public void Stop()
        {
            Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren)
        {
            Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        }

        /// <summary>Stops at once: particles are not simulated, so nothing is left to die away.</summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                p.playing = false;
                p.paused = false;
                p.emitting = false;
                p.emittedCount = 0;
                p.pausedTime = 0f;
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                if (!p.isPlaying) continue;
                p.pausedTime = p.Elapsed;
                p.paused = true;
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem p in Targets(withChildren)) p.emittedCount = 0;
        }

        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                if (!p.isStopped) return true;
            }
            return false;
        }

        public void Simulate(float t)
        {
            Simulate(t, true, true);
        }

        public void Simulate(float t, bool withChildren)
        {
            Simulate(t, withChildren, true);
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            Simulate(t, withChildren, restart, true);
        }

        /// <summary>
        /// fixedTimeStep is ignored and no particles are advanced; only the playback time is set.
        /// As in Unity, each system ends up paused at that time.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                float start = restart ? 0f : p.Elapsed;
                p.playing = true;
                p.emitting = true;
                p.paused = true;
                p.pausedTime = start + t;
            }
        }

        public void Emit(int count)
        {
            emittedCount += Math.Max(0, count);
            if (!playing)
            {
                playing = true;
                emitting = false;
                startedAt = Time.time;
            }
        }

        /// <summary>
        /// The emit parameters are ignored here and only the count is used, whereas Unity applies
        /// these values to the emitted particles.
        /// </summary>
        public void Emit(EmitParams emitParams, int count)
        {
            Emit(count);
        }

        /// <summary>
        /// No particles are copied and 0 is always returned, whereas Unity fills the array with the
        /// live particles and returns their number.
        /// </summary>
        public int GetParticles(Particle[] particles)
        {
            return 0;
        }

        /// <summary>
        /// Only the size is kept as the emitted count and the particle data is ignored, while Unity
        /// replaces the system's particles with the given ones.
        /// </summary>
        public void SetParticles(Particle[] particles, int size)
        {
            emittedCount = size;
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public ParticleSystemSortMode sortMode { get; set; }
        public float lengthScale { get; set; } = 2f;
        public float velocityScale { get; set; }
        public float cameraVelocityScale { get; set; }
        public float normalDirection { get; set; } = 1f;
        public float sortingFudge { get; set; }
        public float minParticleSize { get; set; }
        public float maxParticleSize { get; set; } = 0.5f;
        public Vector3 pivot { get; set; }
        public Mesh mesh { get; set; }
        public Material trailMaterial { get; set; }
    }
}
