// Stand-in for Unity's UnityEngine.Video (VideoPlayer, VideoClip and their enums): the player keeps
// its source and output settings; Prepare reports prepareCompleted on the next frame, Play runs for
// the clip's length in game time and then raises loopPointReached (and starts over when looping).
// No video is decoded. Unity is not available here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }
    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
    public enum VideoAspectRatio { NoScaling = 0, FitVertically = 1, FitHorizontally = 2, FitInside = 3, FitOutside = 4, Stretch = 5 }
    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2, APIOnly = 3 }
    public enum VideoTimeSource { AudioDSPTimeSource = 0, GameTimeSource = 1 }
    public enum VideoTimeReference { Freerun = 0, InternalTime = 1, ExternalTime = 2 }

    public sealed class VideoClip : Object
    {
        public string originalPath { get; internal set; } = string.Empty;
        /// <summary>
        /// Fixed values stand in for the imported file: 300 frames at 30 fps give a length of 10 s,
        /// while Unity's clip reports the video's own values.
        /// </summary>
        public ulong frameCount { get; internal set; } = 300;
        public double frameRate { get; internal set; } = 30.0;
        public double length { get { return frameRate <= 0 ? 0 : frameCount / frameRate; } }
        public uint width { get; internal set; } = 1920;
        public uint height { get; internal set; } = 1080;
        public ushort audioTrackCount { get; internal set; } = 1;
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);
        public delegate void TimeEventHandler(VideoPlayer source, double seconds);

        static readonly List<VideoPlayer> active = new List<VideoPlayer>();
        static bool hooked;

        /// <summary>Length in seconds assumed for a video given by URL, since nothing is decoded.</summary>
        public static double DefaultUrlLength = 10.0;

        bool playing;
        bool paused;
        bool prepared;
        bool preparePending;
        bool startedPending;
        double position;
        float lastTick;

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;
        public event EventHandler seekCompleted;
        /// <summary>
        /// frameDropped and clockResyncOccurred are never raised here, unlike in Unity.
        /// </summary>
        public event EventHandler frameDropped;
        public event ErrorEventHandler errorReceived;
        public event FrameReadyEventHandler frameReady;
        public event TimeEventHandler clockResyncOccurred;

        public VideoSource source { get; set; }
        public string url { get; set; }
        public VideoClip clip { get; set; }
        public VideoRenderMode renderMode { get; set; } = VideoRenderMode.CameraFarPlane;
        public Camera targetCamera { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Renderer targetMaterialRenderer { get; set; }
        public string targetMaterialProperty { get; set; } = "_MainTex";
        public VideoAspectRatio aspectRatio { get; set; } = VideoAspectRatio.FitHorizontally;
        public float targetCameraAlpha { get; set; } = 1f;
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.AudioSource;
        public VideoTimeSource timeSource { get; set; } = VideoTimeSource.GameTimeSource;
        public VideoTimeReference timeReference { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool waitForFirstFrame { get; set; } = true;
        public bool skipOnDrop { get; set; } = true;
        public bool isLooping { get; set; }
        public bool sendFrameReadyEvents { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public ushort controlledAudioTrackCount { get; set; } = 1;

        public bool isPrepared { get { return prepared; } }
        public bool isPlaying { get { return playing && !paused; } }
        public bool isPaused { get { return paused; } }
        /// <summary>
        /// These flags and audioTrackCount are fixed; Unity's depend on the source and platform.
        /// </summary>
        public bool canSetTime { get { return true; } }
        public bool canSetSkipOnDrop { get { return true; } }
        public bool canSetPlaybackSpeed { get { return true; } }
        public bool canStep { get { return true; } }
        public bool canSetTimeSource { get { return true; } }
        public Texture texture { get { return prepared ? targetTexture : null; } }
        public ushort audioTrackCount { get { return 1; } }
        public uint width { get { return clip != null && source == VideoSource.VideoClip ? clip.width : 1920u; } }
        public uint height { get { return clip != null && source == VideoSource.VideoClip ? clip.height : 1080u; } }
        public float frameRate { get { return clip != null && source == VideoSource.VideoClip ? (float)clip.frameRate : 30f; } }

        public double length
        {
            get
            {
                if (source == VideoSource.VideoClip) return clip == null ? 0 : clip.length;
                return string.IsNullOrEmpty(url) ? 0 : DefaultUrlLength;
            }
        }

        public ulong frameCount
        {
            get { return (ulong)(length * frameRate); }
        }

        public double time
        {
            get { return position; }
            set
            {
                // Clamps to 0..length and raises seekCompleted at once; Unity seeks asynchronously
                // and raises it when the seek finishes.
                position = Math.Max(0, Math.Min(value, length));
                if (seekCompleted != null) seekCompleted(this);
            }
        }

        public long frame
        {
            get { return (long)(position * frameRate); }
            set { time = frameRate <= 0 ? 0 : value / frameRate; }
        }

        public double clockTime
        {
            get { return position; }
        }

        bool HasSource
        {
            get { return source == VideoSource.VideoClip ? clip != null : !string.IsNullOrEmpty(url); }
        }

        void Track()
        {
            if (!active.Contains(this)) active.Add(this);
            lastTick = Time.time;
            if (hooked) return;
            hooked = true;
            EngineLoop.FrameStarted += TickAll;
        }

        public void Prepare()
        {
            if (prepared) return;
            if (!HasSource)
            {
                if (errorReceived != null) errorReceived(this, "No video source set");
                return;
            }
            preparePending = true;
            Track();
        }

        public void Play()
        {
            if (!HasSource)
            {
                if (errorReceived != null) errorReceived(this, "No video source set");
                return;
            }
            if (!prepared) Prepare();
            playing = true;
            paused = false;
            startedPending = true;
            Track();
        }

        public void Pause()
        {
            if (!HasSource) return;
            if (!prepared) Prepare();
            paused = true;
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            prepared = false;
            preparePending = false;
            startedPending = false;
            position = 0;
            active.Remove(this);
        }

        public void StepForward()
        {
            if (frameRate > 0) time = position + 1.0 / frameRate;
        }

        /// <summary>
        /// These do nothing and the getters give fixed values whatever was set; Unity keeps volume,
        /// mute, target and enabled state per track.
        /// </summary>
        public void SetDirectAudioVolume(ushort trackIndex, float volume) { }
        public float GetDirectAudioVolume(ushort trackIndex) { return 1f; }
        public void SetDirectAudioMute(ushort trackIndex, bool mute) { }
        public bool GetDirectAudioMute(ushort trackIndex) { return false; }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }
        public AudioSource GetTargetAudioSource(ushort trackIndex) { return null; }
        public void EnableAudioTrack(ushort trackIndex, bool enabled) { }
        public bool IsAudioTrackEnabled(ushort trackIndex) { return true; }

        static void TickAll()
        {
            foreach (VideoPlayer v in active.ToArray())
            {
                if (v == null)
                {
                    active.Remove(v);
                    continue;
                }
                v.Tick();
            }
        }

        void Tick()
        {
            float now = Time.time;
            float dt = now - lastTick;
            lastTick = now;
            if (preparePending)
            {
                preparePending = false;
                prepared = true;
                if (prepareCompleted != null) prepareCompleted(this);
                return;
            }
            if (!playing || paused || !prepared) return;
            if (startedPending)
            {
                startedPending = false;
                if (started != null) started(this);
            }
            // Game time times playbackSpeed, whatever timeSource says: 0.02 s at speed 2 moves
            // 0.04 s.
            position += dt * playbackSpeed;
            // Raised once per engine frame, so with 30 fps video and 60 engine frames a second
            // each index comes twice; Unity raises it per new video frame.
            if (sendFrameReadyEvents && frameReady != null) frameReady(this, frame);
            double len = length;
            if (position < len) return;
            if (loopPointReached != null) loopPointReached(this);
            if (isLooping && len > 0)
            {
                position %= len;
            }
            else
            {
                position = len;
                playing = false;
                active.Remove(this);
            }
        }
    }
}
