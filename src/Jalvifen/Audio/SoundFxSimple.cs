/*
 * A single-clip sound effect asset with pitch and volume ranges and an iOS haptic feedback type.
 * Each read of Pitch or Volume draws a fresh random value from its range, so repeated plays of the
 * same clip vary. When min and max are equal, as in the defaults of 1, the value stays fixed.
 */
using iOSHapticPlugin;
using UnityEngine;

namespace Jalvifen.Audio
{
    [CreateAssetMenu(menuName = "Jalvifen/SoundFx Simple")]
    public class SoundFxSimple : SoundFx
    {
        [SerializeField] private AudioClip clip;

        [SerializeField, Range(-3.0f, 3.0f)] private float minPitch = 1f;
        [SerializeField, Range(-3.0f, 3.0f)] private float maxPitch = 1f;

        [SerializeField, Range( 0.0f, 1.0f)] private float minVolume = 1f;
        [SerializeField, Range( 0.0f, 1.0f)] private float maxVolume = 1f;

        [Header("Haptics")]
        [SerializeField] private iOSHapticFeedback.iOSFeedbackType m_iOSFeedbackType = iOSHapticFeedback.iOSFeedbackType.None;

        public AudioClip Clip
        {
            get
            {
                return clip;
            }
        }

        public float MinPitch
        {
            get
            {
                return minPitch;
            }
        }

        public float MaxPitch
        {
            get
            {
                return maxPitch;
            }
        }

        public float MinVolume
        {
            get
            {
                return minVolume;
            }
        }

        public float MaxVolume
        {
            get
            {
                return maxVolume;
            }
        }

        public float Pitch
        {
            get
            {
                // The float overload of Random.Range includes both ends, so a range of 0.9 to 1.1
                // yields any pitch in that span, the limits included.
                return Random.Range(minPitch, maxPitch);
            }
        }

        public float Volume
        {
            get
            {
                return Random.Range(minVolume, maxVolume);
            }
        }

        public iOSHapticFeedback.iOSFeedbackType iOSFeedbackType
        {
            get
            {
                return m_iOSFeedbackType;
            }
        }
    }
}
