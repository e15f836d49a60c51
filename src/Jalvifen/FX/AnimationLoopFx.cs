/*
 * Starts one looping clip with a random speed and a random start offset, so copies of the same
 * effect play out of step.
 */
using System;
using Jalvifen.Audio;
using UnityEngine;

namespace Jalvifen.FX
{
    [RequireComponent(typeof(Animation))]
    public class AnimationLoopFx : MonoBehaviour
    {
        [SerializeField] private float m_MinStartTime;
        [SerializeField] private float m_MaxStartTime;

        [SerializeField] private AnimationClip m_Clip;
        [SerializeField] private float m_MinSpeed = 1f;
        [SerializeField] private float m_MaxSpeed = 1f;

        private Animation m_Animation;

        // Use this for initialization
        private void Start()
        {
            m_Animation = GetComponent<Animation>();
            m_Animation.wrapMode = WrapMode.Loop;
            
            UpdateAnimation();
        }

        /// <summary>
        /// The context-menu entry re-randomizes in play mode; it relies on m_Animation, which is
        /// only set in Start.
        /// </summary>
        [ContextMenu("Update Animation")]
        private void UpdateAnimation()
        {
            m_Animation.Stop();
            // Random.Range for floats can return either end; equal min and max, like the speed
            // defaults of 1, give a fixed value. The clip must be on the Animation component under
            // its own name for the indexer to find its state.
            m_Animation[m_Clip.name].speed = UnityEngine.Random.Range(m_MinSpeed, m_MaxSpeed);
            m_Animation[m_Clip.name].time = UnityEngine.Random.Range(m_MinStartTime, m_MaxStartTime);
            // Play with no argument starts the component's default clip, so the randomized state
            // is the one that plays when m_Clip is that default.
            m_Animation.Play();
        }
    }
}
