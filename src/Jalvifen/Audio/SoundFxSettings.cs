/*
 * An asset that holds the event-to-sound list edited in the inspector, plus the mixer group and
 * pool size used for playback. Init copies the list into a dictionary, and GetSoundFx sees only
 * what the last Init call copied.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Jalvifen.Audio
{
    [CreateAssetMenu(menuName = "Jalvifen/SoundFx Settings")]
    [System.Serializable]
    public class SoundFxSettings : ScriptableObject
    {
        [HideInInspector]
        public List<SoundFxMessage> soundFxMessages = new List<SoundFxMessage>();

        Dictionary<SoundFxEvent, SoundFx> soundFxDictionary = new Dictionary<SoundFxEvent, SoundFx>();

        [SerializeField]
        public AudioMixerGroup OutputAudioMixerGroup;

        [SerializeField]
        public int NumberOfAudioSources;

        public int MessagesCount
        {
            get
            {
                return soundFxMessages == null ? 0 : soundFxMessages.Count;
            }
        }

        public void Init()
        {
            soundFxDictionary.Clear();
            for (int i = 0; i < MessagesCount; i++)
            {
                // Dictionary.Add throws on a repeated key, so each event may appear at most once
                // in the list.
                soundFxDictionary.Add(soundFxMessages[i].soundFxEvent, soundFxMessages[i].soundFx);
            }
        }

        public SoundFxMessage GetMessage(int index)
        {
            if (soundFxMessages == null)
            {
                return null;
            }

            if (index < 0 || index >= soundFxMessages.Count)
            {
                return null;
            }

            return soundFxMessages[index];
        }

        public SoundFx GetSoundFx(SoundFxEvent soundFxEvent)
        {
            // The indexer throws KeyNotFoundException for an event that has no entry, or when Init
            // has not run yet.
            return soundFxDictionary[soundFxEvent];
        }
    }
}
