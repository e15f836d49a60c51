using UnityEngine;

namespace Jalvifen.FX
{
    public class PlayerParticleColorFX : MonoBehaviour
    {
        [SerializeField] private ParticleSystem m_particleSystem;

        private ParticleSystemRenderer m_rendere;

        private void Awake()
        {
            m_rendere = m_particleSystem.GetComponent<ParticleSystemRenderer>();
        }

        public void Play(Color color)
        {
            m_rendere.material.SetColor("_EmisColor" , color);
            m_particleSystem.Play();
        }
    }
}
