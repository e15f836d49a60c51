/*
 * Base class for buttons that plays a click sound chosen by m_ButtonType and then calls the
 * virtual OnClick, which subclasses override for their own action. Awake hooks the Button's
 * onClick to the internal handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Jalvifen.Audio;
using Jalvifen.Framework;

namespace Jalvifen.UI
{
    [RequireComponent(typeof(Button))]
    public class ButtonManager : MonoBehaviour
    {
        [SerializeField] private ButtonType m_ButtonType;

        /// <summary>
        /// Subclasses that override Awake must call base.Awake, or the listener is never added and
        /// OnClick never runs.
        /// </summary>
        protected virtual void Awake()
        {
            m_Button = GetComponent<Button>();
            // RequireComponent normally adds the Button; if it is still missing, this logs and
            // skips the listener.
            if(m_Button == null)
            {
                Debug.LogErrorFormat("Missing Button: {0}" , gameObject.name);
                return;
            }

            m_Button.onClick.AddListener( OnClickInternal );
        }

        private void OnClickInternal()
        {
            // None, or any other unmatched value, plays no sound but still reaches OnClick.
            switch (m_ButtonType)
            {
                case ButtonType.Generic:
                    this.PlaySoundFx(SoundFxEvent.ButtonUi);
                    break;
                case ButtonType.Accept:
                    this.PlaySoundFx(SoundFxEvent.ButtonAccept);
                    break;
                case ButtonType.Reject:
                    this.PlaySoundFx(SoundFxEvent.ButtonReject);
                    break;
                case ButtonType.Close:
                    this.PlaySoundFx(SoundFxEvent.ButtonClose);
                    break;
            }
            OnClick();
        }

        protected virtual void OnClick()
        {

        }

        protected Button m_Button;

        private enum ButtonType
        {
            Generic,
            Accept,
            Reject,
            Close,
            None = 100
        }
    }
}
