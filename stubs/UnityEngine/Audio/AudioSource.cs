// Stand-in for Unity's audio components (AudioSource, AudioListener) and audio enums: a source holds
// its settings and a playing state that lasts as long as the clip (or until Stop when looping);
// no sound is made. Unity is not available here.
using System;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }
    public enum AudioClipLoadType { DecompressOnLoad = 0, CompressedInMemory = 1, Streaming = 2 }
    public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1, Dynamic = 2 }
    public enum AudioSourceCurveType { CustomRolloff = 0, SpatialBlend = 1, ReverbZoneMix = 2, Spread = 3 }

    public class AudioBehaviour : Behaviour
    {
    }

    public sealed class AudioSource : AudioBehaviour
    {
        AudioClip clipValue;
        bool playing;
        bool paused;
        float startedAt;
        float pausedAt;
        float volumeValue = 1f;

        public AudioClip clip
        {
            get { return clipValue; }
            set
            {
                if (clipValue == value) return;
                clipValue = value;
                playing = false;
                paused = false;
            }
        }

        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float spread { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float reverbZoneMix { get; set; } = 1f;
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool ignoreListenerPause { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }

        float ClipLength
        {
            get { return clipValue == null ? 0f : clipValue.length / Mathf.Max(0.01f, Mathf.Abs(pitch)); }
        }

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get
            {
                if (!playing) return paused ? pausedAt : 0f;
                float t = Time.time - startedAt;
                float len = ClipLength;
                if (loop && len > 0f) t %= len;
                return Mathf.Min(t, len) * Mathf.Abs(pitch);
            }
            set
            {
                float t = Mathf.Max(0f, value);
                if (playing) startedAt = Time.time - t / Mathf.Max(0.01f, Mathf.Abs(pitch));
                else pausedAt = t;
            }
        }

        public int timeSamples
        {
            get { return clipValue == null ? 0 : (int)(time * clipValue.frequency); }
            set { time = clipValue == null ? 0f : (float)value / Mathf.Max(1, clipValue.frequency); }
        }

        /// <summary>True from Play until Stop, or until the clip's length has passed when not looping.</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing) return false;
                if (clipValue == null) return false;
                if (!loop && Time.time - startedAt >= ClipLength)
                {
                    playing = false;
                    return false;
                }
                return true;
            }
        }

        public bool isVirtual
        {
            get { return false; }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = clipValue != null;
            paused = false;
            startedAt = Time.time;
        }

        public void Play(ulong delay)
        {
            Play();
            if (clipValue != null) startedAt += (float)delay / Mathf.Max(1, clipValue.frequency);
        }

        public void PlayDelayed(float delay)
        {
            Play();
            startedAt += delay;
        }

        /// <summary>
        /// The start time is ignored and playback begins at once, while Unity starts the source at
        /// that DSP time.
        /// </summary>
        public void PlayScheduled(double time)
        {
            Play();
        }

        /// <summary>
        /// Does nothing, while Unity moves an already scheduled start.
        /// </summary>
        public void SetScheduledStartTime(double time)
        {
        }

        public void SetScheduledEndTime(double time)
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// Only logs when the clip is null; the clip is never played and volumeScale is ignored,
        /// while Unity plays the clip layered over the source without changing its clip or playing
        /// state.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
            }
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Stop(bool stopOneShots)
        {
            Stop();
        }

        public void Pause()
        {
            if (!playing) return;
            pausedAt = time;
            playing = false;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            playing = true;
            startedAt = Time.time - pausedAt / Mathf.Max(0.01f, Mathf.Abs(pitch));
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource s = go.AddComponent<AudioSource>();
            s.clip = clip;
            s.spatialBlend = 1f;
            s.volume = volume;
            s.Play();
            Object.Destroy(go, clip.length);
        }

        /// <summary>
        /// Always zero-fills the buffer, while Unity copies the samples the source is currently
        /// playing; no audio runs here.
        /// </summary>
        public void GetOutputData(float[] samples, int channel)
        {
            Array.Clear(samples, 0, samples.Length);
        }

        /// <summary>
        /// Also zero-fills, while Unity fills the buffer with the spectrum of the playing audio.
        /// </summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            Array.Clear(samples, 0, samples.Length);
        }
    }

    public enum FFTWindow { Rectangular = 0, Triangle = 1, Hamming = 2, Hanning = 3, Blackman = 4, BlackmanHarris = 5 }

    public sealed class AudioListener : AudioBehaviour
    {
        static float volumeValue = 1f;

        public static float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        public static bool pause { get; set; }

        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
    }

    public static class AudioSettings
    {
        public static int outputSampleRate { get; set; } = 44100;

        /// <summary>
        /// Follows the real-time clock, while Unity reads the audio system's own clock.
        /// </summary>
        public static double dspTime
        {
            get { return Time.realtimeSinceStartup; }
        }
    }
}
