using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Jalvifen.UI
{
    /// <summary>
    /// Controller of the main menu "continue" button. Posts the load level message.
    /// </summary>
    public class ContinueButtonUI : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                MessageKit.post(MessageType.GoToNextLevel);
        }
    }
}
