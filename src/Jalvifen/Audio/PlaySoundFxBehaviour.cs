/*
 * Exposes a public parameterless method that plays the serialized sound effect event through the
 * PlaySoundFx extension, so inspector events can call it.
 */
using UnityEngine;
using Jalvifen.Framework;

namespace Jalvifen.Audio
{
    public class PlaySoundFxBehaviour : MonoBehaviour
    {
        [SerializeField]
        private SoundFxEvent soundFxEvent;

        public void SendSoundEvent()
        {
            this.PlaySoundFx(soundFxEvent);
        }
    }
}
