// Stand-in for Unity's audio (AudioSource, AudioClip; UnityEngine.Audio's AudioMixer, AudioMixerGroup): no sound is
// made here; mixers keep the values set on them, sources their pitch, and each clip played is recorded so results
// can be read.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip() { }
    }

    public sealed class AudioSource : Behaviour
    {
        /// <summary>One clip played by a source: what, how loud, at which pitch and when (game time).</summary>
        public struct PlayedClip
        {
            public AudioSource source;
            public AudioClip clip;
            public float volume;
            public float pitch;
            public float time;
        }

        /// <summary>Every clip played by any source, in order (the stand-in's record).</summary>
        public static readonly List<PlayedClip> Played = new List<PlayedClip>();

        public AudioMixerGroup outputAudioMixerGroup { set { } }

        public bool loop { set { } }

        public bool playOnAwake { set { } }

        public float spatialBlend { set { } }

        [field: SerializeField] public float pitch { get; set; } = 1f;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            Played.Add(new PlayedClip { source = this, clip = clip, volume = volumeScale, pitch = pitch, time = Time.time });
        }
    }
}

namespace UnityEngine.Audio
{
    public sealed class AudioMixerGroup : Object
    {
        private AudioMixerGroup() { }
    }

    public sealed class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

        private AudioMixer() { }

        // Every parameter counts as exposed here.
        public bool SetFloat(string name, float value)
        {
            m_Values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return m_Values.TryGetValue(name, out value); }
    }
}
