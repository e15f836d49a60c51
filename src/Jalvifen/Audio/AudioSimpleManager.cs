/*
 * Drives the audio mixer and an audio animator. It listens for bool messages that switch music and
 * sound effects on or off, and applies the stored player preferences once in Start. Every frame it
 * pushes the two inspector volume fields into the mixer's master and music parameters. Music is
 * switched through an animator bool, while sound effects are switched by writing the effects mixer
 * parameter to 0 or -80. Observers are added in Awake and removed in OnDestroy, so the messenger
 * does not call into a destroyed object.
 */
using UnityEngine;
using Prime31.MessageKit;
using Jalvifen.Framework;

namespace Jalvifen.Audio
{
    public class AudioSimpleManager : MonoBehaviour
    {
        private readonly int MASTER_ON_BOOL_PARAM_ID = Animator.StringToHash("Master On");
        private readonly int MUSIC_ON_BOOL_PARAM_ID = Animator.StringToHash("Music On");

        private const string MASTER_VOLUME_MIXER_PARAM_NAME = "masterVolume";
        private const string MUSIC_VOLUME_MIXER_PARAM_NAME = "musicMasterVolume";
        private const string SOUNDFX_VOLUME_MIXER_PARAM_NAME = "soundFxMasterVolume";


        [SerializeField]
        private Animator audioAnimator;
        [SerializeField]
        private UnityEngine.Audio.AudioMixer masterMixer;
        /// <summary>
        /// Values are in the mixer's units, and -80 is the same floor that muteSoundFX uses for
        /// off.
        /// </summary>
        [SerializeField, Range(-80.0f, 20.0f)]
        private float masterVolume;
        [SerializeField, Range(-80.0f, 20.0f)]
        private float m_MusicVolume;


        private void Awake()
        {
            MessageKit<bool>.addObserver(MessageType.MuteMusic, muteMusic);
            MessageKit<bool>.addObserver(MessageType.MuteSoundFX, muteSoundFX);
        }

        private void OnDestroy()
        {
            MessageKit<bool>.removeObserver(MessageType.MuteMusic, muteMusic);
            MessageKit<bool>.removeObserver(MessageType.MuteSoundFX, muteSoundFX); 
        }


        private void Start()
        {
            audioAnimator.SetBool(MASTER_ON_BOOL_PARAM_ID, true);
            // Start runs after every Awake, so the animator and mixer get the saved state even if
            // no message has been posted yet.
            muteMusic(PlayerPrefsManager.MuteMusic); // Initializes sound properly at start.
            muteSoundFX(PlayerPrefsManager.MuteSoundFX); // Initializes sound properly at start.
        }

        public void SetMasterLevel(float volume)
        {
            masterMixer.SetFloat(MASTER_VOLUME_MIXER_PARAM_NAME, volume);
        }
    
        public void SetMusicLevel(float volume)
        {
            masterMixer.SetFloat(MUSIC_VOLUME_MIXER_PARAM_NAME, volume);
        }

        /// <summary>
        /// Both fields are reapplied on each frame, so an outside call to SetMasterLevel or
        /// SetMusicLevel is overwritten on the next Update; change the serialized fields instead.
        /// </summary>
        private void Update()
        {
            SetMasterLevel(masterVolume);
            SetMusicLevel(m_MusicVolume);
        }


        private void muteMusic(bool isOn)
        {
            audioAnimator.SetBool(MUSIC_ON_BOOL_PARAM_ID, isOn);
        }

        /// <summary>
        /// A true argument puts the effects parameter at 0 and false puts it at -80; the same bool
        /// comes from the MuteSoundFX message and from the saved preference.
        /// </summary>
        private void muteSoundFX(bool isOn)
        {
            if (isOn) masterMixer.SetFloat(SOUNDFX_VOLUME_MIXER_PARAM_NAME, 0f);
            else masterMixer.SetFloat(SOUNDFX_VOLUME_MIXER_PARAM_NAME, -80f);
        }
    }
}
