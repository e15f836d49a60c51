/*
 * Shows a canvas group only while the pointer is over this UI element, starting hidden from Awake;
 * the event system calls the enter and exit handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Jalvifen.UI
{
    public class OnHoverImageUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private CanvasGroup m_CanvasGroup;

        private void Awake()
        {
            m_CanvasGroup.alpha = 0f;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            m_CanvasGroup.alpha = 1f;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            m_CanvasGroup.alpha = 0f;
        }
    }
}
