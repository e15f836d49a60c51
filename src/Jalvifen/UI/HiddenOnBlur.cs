/*
 * Hides its GameObject while camera blur is active; the observer stays registered while inactive,
 * so a false message shows it again.
 */
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.UI
{
    public class HiddenOnBlur : MonoBehaviour
    {
        void Awake()
        {
            MessageKit<bool>.addObserver(MessageType.ActivateCameraBlur, hide);
        }

        void OnDestroy()
        {
            MessageKit<bool>.removeObserver(MessageType.ActivateCameraBlur, hide);
        }

        void hide(bool isHidden)
        {
            gameObject.SetActive(!isHidden);
        }
    }
}
