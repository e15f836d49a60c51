/*
 * Plays an assigned particle system after tinting its renderer material's "_EmisColor" property
 * with the given color.
 */
using UnityEngine;

namespace Jalvifen.FX
{
    public class PlayerParticleColorFX : MonoBehaviour
    {
        [SerializeField] private ParticleSystem m_particleSystem;

        private ParticleSystemRenderer m_renderer;

        private void Awake()
        {
            m_renderer = m_particleSystem.GetComponent<ParticleSystemRenderer>();
        }

        public void Play(Color color)
        {
            // Reading renderer.material gives this renderer its own material instance, so the tint
            // does not change the shared material asset.
            m_renderer.material.SetColor("_EmisColor" , color);
            m_particleSystem.Play();
        }
    }
}
