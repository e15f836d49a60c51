// Stand-in for Unity's ParticleSystem: no particles exist here; each Play is counted so that results can be read.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        /// <summary>How many times Play was called (the stand-in's record).</summary>
        public int PlayCount { get; private set; }

        public void Play() { PlayCount++; }
    }
}
