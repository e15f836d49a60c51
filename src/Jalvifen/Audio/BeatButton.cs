/*
 * Spawns copies of a template button, each tied to one sound effect event. A left-button press on
 * a copy plays that effect and fires the Pop animator trigger on the copy's own Animator.
 */
using Jalvifen.Audio;
using Jalvifen.Framework;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Jalvifen.Audio
{
    public class BeatButton : MonoBehaviour, IPointerDownHandler
    {
        private SoundFxEvent m_SoundFxEvent;
        private Animator m_Animator;

        private static readonly int POP_TRIGGER_ANIM_PARAM_ID = Animator.StringToHash("Pop");

        void Awake()
        {
            m_Animator = GetComponent<Animator>();
        }

        /// <summary>
        /// The event is written only to the new copy, so the template's own field is left
        /// unchanged.
        /// </summary>
        public static void Create(BeatButton template, Transform container, SoundFxEvent fxEvent)
        {
            BeatButton newButton = Instantiate(template, container);
            newButton.m_SoundFxEvent = fxEvent;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Right and middle presses are ignored, so only the primary button plays the sound and
            // the animation.
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            this.PlaySoundFx(m_SoundFxEvent);
            m_Animator.SetTrigger(POP_TRIGGER_ANIM_PARAM_ID);
        }
    }
}
