/*
 * Auto-scrolls the credits downward at m_Spreed normalized units per second, pausing while the
 * pointer is held and resuming from wherever the user left the scrollbar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Jalvifen.UI
{
	public class CreditsScrollFX : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[SerializeField]
		private ScrollRect m_ScrollRect;

		[SerializeField]
		private float m_Spreed = 0.1f;

		private float m_ScrollNormalizedPosition = 1.0f;

		private bool m_IsPressing = false;

		public void OnPointerDown (PointerEventData eventData)
		{	
			m_IsPressing = true;
		}

		public void OnPointerUp (PointerEventData eventData)
		{
			m_ScrollNormalizedPosition = m_ScrollRect.verticalScrollbar.value;
			m_IsPressing = false;
		}
		
		private void Update ()
		{
			if (m_IsPressing)
			{
				return;
			}
			
			// Starts at 1 and clamps at 0; e.g. speed 0.1 reaches the bottom after 10 seconds and
			// stays there.
			m_ScrollNormalizedPosition = Mathf.Clamp (m_ScrollNormalizedPosition - (Time.deltaTime * m_Spreed),0f,1f);
			m_ScrollRect.verticalScrollbar.value = m_ScrollNormalizedPosition;

		}
	}
}
