using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.UI
{
    public class HiddenOnBlur : MonoBehaviour
    {
        void Awake()
        {
            MessageKit<bool>.addObserver(4003, hide);
        }

        void OnDestroy()
        {
            MessageKit<bool>.removeObserver(4003, hide);
        }

        void hide(bool isHidden)
        {
            gameObject.SetActive(!isHidden);
        }
    }
}
