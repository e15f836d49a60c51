/*
 * Maps each sound effect event to its configured message and plays that message on audio sources
 * taken from an AudioSourceStack. The constructor copies every message from the settings into a
 * dictionary keyed by event. ProcessEvent looks the event up and branches on the sound's concrete
 * type: it plays one clip, plays each clip of a stack in turn, or plays the next clip of a
 * sequence. Events with no message, or sounds of any other type, play nothing.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Jalvifen.Audio
{
    public class SoundFxController
    {
        private Dictionary<SoundFxEvent, SoundFxMessage> m_soundFxDictionary;

        private SoundFxMessage m_currentSoundFxMessage;

        public SoundFxController(SoundFxSettings settings)
        {
            m_soundFxDictionary = new Dictionary<SoundFxEvent, SoundFxMessage>();

            // Dictionary.Add throws on a repeated key, so each event may appear in only one
            // message of the settings.
            for (int i = 0; i < settings.MessagesCount; i++)
            {
                m_soundFxDictionary.Add(settings.GetMessage(i).soundFxEvent, settings.GetMessage(i));
            }
        }

        private SoundFxMessage getSoundFxMessage(SoundFxEvent soundFxEvent)
        {
            if (!m_soundFxDictionary.ContainsKey(soundFxEvent)) return null;
            return m_soundFxDictionary[soundFxEvent];
        }

        public void ProcessEvent(SoundFxEvent soundFxEvent, SoundFxManager.AudioSourceStack audioSourceStack)
        {
            m_currentSoundFxMessage = null;

            m_currentSoundFxMessage = getSoundFxMessage(soundFxEvent);
            if (m_currentSoundFxMessage != null)
            {
                if (m_currentSoundFxMessage.soundFx is SoundFxSimple)
                {
                    simpleSoundFX(audioSourceStack.nextAudioSource, (SoundFxSimple)m_currentSoundFxMessage.soundFx);
                }
                else if (m_currentSoundFxMessage.soundFx is SoundFxStack)
                {
                    SoundFxStack stackSoundFx = (SoundFxStack)m_currentSoundFxMessage.soundFx;
                    // nextAudioSource is read again for each element, so every clip of the stack
                    // is played in its own call on whatever source that property yields.
                    for (int i = 0; i < stackSoundFx.soundFxs.Length; i++)
                    {
                        simpleSoundFX(audioSourceStack.nextAudioSource, stackSoundFx.soundFxs[i]);
                    }
                }
                else if (m_currentSoundFxMessage.soundFx is SoundFxSequence)
                {
                    simpleSoundFX(audioSourceStack.nextAudioSource, ((SoundFxSequence)m_currentSoundFxMessage.soundFx).NextSound);
                }
            }
        }

        /// <summary>
        /// Pitch is set on the source before PlayOneShot because the one-shot plays at the source's
        /// pitch; the volume argument scales only this clip.
        /// </summary>
        private void simpleSoundFX(AudioSource audioSource, SoundFxSimple soundfx)
        {
            audioSource.pitch = soundfx.Pitch;
            audioSource.PlayOneShot(soundfx.Clip, soundfx.Volume);
        }
    }
}
