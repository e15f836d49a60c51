/*
 * A sound effect asset that holds a serialized array of simple sounds, exposed through the
 * soundFxs getter.
 */
using UnityEngine;

namespace Jalvifen.Audio
{
    [CreateAssetMenu(menuName = "Jalvifen/SoundFx Stack")]
    public class SoundFxStack : SoundFx
    {
        [SerializeField] private SoundFxSimple[] m_SoundFxs;

        public SoundFxSimple[] soundFxs
        {
            get
            {
                return m_SoundFxs;
            }
        }
    }
}
