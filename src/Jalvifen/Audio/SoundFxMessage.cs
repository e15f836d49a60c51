/*
 * A serializable pair that maps one sound effect event to its sound effect.
 */
namespace Jalvifen.Audio
{
    [System.Serializable]
    public class SoundFxMessage
    {
        public SoundFxEvent soundFxEvent;
        public SoundFx soundFx;
    }
}
