/*
 * Plays sound effects when PlaySoundFx messages arrive. Awake builds the settings' event lookup,
 * adds a pool of 2D, non-looping AudioSources to this GameObject, and subscribes; OnDestroy
 * removes the subscription. Each message is passed, together with the pool, to a controller built
 * from the same settings. The pool hands out sources round-robin, so a new sound reuses the oldest
 * source once all of them are taken.
 */
using Prime31.MessageKit;
using Jalvifen.Framework;
using UnityEngine;
using UnityEngine.Audio;

namespace Jalvifen.Audio
{
    public class SoundFxManager : MonoBehaviour
    {
        [SerializeField] private SoundFxSettings m_settings;

        private SoundFxController m_SoundFxController;
        private AudioSourceStack  m_AudioSourceStack;

        void Awake()
        {
            // Init has to run before any message arrives, because GetSoundFx reads the dictionary
            // that Init fills.
            m_settings.Init();

            m_AudioSourceStack = new AudioSourceStack(m_settings.NumberOfAudioSources, gameObject, m_settings.OutputAudioMixerGroup);
            m_SoundFxController = new SoundFxController(m_settings);

            MessageKit<SoundFxEvent>.addObserver(MessageType.PlaySoundFx, playSoundFx);
        }

        void OnDestroy()
        {
            MessageKit<SoundFxEvent>.removeObserver(MessageType.PlaySoundFx, playSoundFx);
        }

        private void playSoundFx(SoundFxEvent soundFxEvent)
        {          
            m_SoundFxController.ProcessEvent(soundFxEvent, m_AudioSourceStack);
        }

        public class AudioSourceStack
        {
            private AudioSource[] m_soundFxSources;

            private int m_audioSourceIndex;

            public AudioSourceStack(int numberOfAudioSources, GameObject gameObject, AudioMixerGroup audioMixerGroup)
            {
                m_soundFxSources = new AudioSource[numberOfAudioSources];

                for (int i = 0; i < numberOfAudioSources; i++)
                {
                    var source = gameObject.AddComponent<AudioSource>();
                    source.outputAudioMixerGroup = audioMixerGroup;
                    source.loop = false;
                    source.playOnAwake = false;
                    source.spatialBlend = 0f;
                    m_soundFxSources[i] = source;
                }

                // Starting at -1 makes the first read of nextAudioSource return source 0.
                m_audioSourceIndex = -1;
            }

            public AudioSource nextAudioSource
            {
                get
                {
                    // The index wraps around: with 3 sources, successive reads give 0, 1, 2, 0,
                    // and so on. With zero sources the integer modulo throws.
                    m_audioSourceIndex = (m_audioSourceIndex + 1) % m_soundFxSources.Length;
                    return m_soundFxSources[m_audioSourceIndex];
                }
            }
        }
    }
}
