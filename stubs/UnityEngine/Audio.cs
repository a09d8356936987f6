// Stand-in for the Unity engine: audio (sources, clips, mixers) as state, with no sound output.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, playOnAwake = true;
        bool playing;
        float startedAt;

        // A non-looping source stops by itself once its clip's length has passed.
        public bool isPlaying => playing && (loop || clip == null || clip.length <= 0f || Time.unscaledTime - startedAt < clip.length);

        public void Play() { playing = true; startedAt = Time.unscaledTime; }
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        /// <summary>
        /// The clip and volume are only recorded, while Unity plays the sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) EngineHost.s_Heard.Add((clip, volume * volumeScale)); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip.length);
        }
    }

    public static partial class EngineHost
    {
        internal static readonly List<(AudioClip clip, float volume)> s_Heard = new List<(AudioClip, float)>();
        /// <summary>The one-shot sounds played so far, with the volume each was played at.</summary>
        public static IReadOnlyList<(AudioClip clip, float volume)> Heard => s_Heard;
    }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>
        /// Any name is stored and true returned, while Unity returns false for a parameter the
        /// mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    public partial class AudioMixerGroup : Object
    {
        AudioMixer mixer;
        /// <summary>
        /// Each group makes its own empty mixer on first read, not the mixer it belongs to.
        /// </summary>
        public AudioMixer audioMixer => mixer ??= new AudioMixer();
    }
}
