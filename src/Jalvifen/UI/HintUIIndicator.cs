/*
 * Spinning circle whose fill rises and falls between 0 and 1; it stays active only if hints were
 * enabled at Awake.
 */
using Jalvifen.HintSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.UI
{
	/// <summary>
	/// A UI animation that indicates that a hint action has begun.
	/// </summary>
	public class HintUIIndicator : MonoBehaviour
	{
		[SerializeField]
		private Image m_AnimatedCircle;

		[SerializeField]
		private float m_RotationSpeed;

		[SerializeField]
		private float m_FillSpeed;

		private bool m_FillDirection = true;
		private float m_Fill;

		private void Awake()
		{
			if (HintSystemManager.HintEnabled)
			{
				gameObject.SetActive(true);
			}

			else
			{
				gameObject.SetActive(false);
			}
		}

		private void Update()
		{
			m_AnimatedCircle.transform.Rotate(Vector3.forward, Time.deltaTime * m_RotationSpeed);

			// Fill grows at m_FillSpeed per second until it passes 1, is clamped and reverses;
			// e.g. speed 0.5 takes about 2 seconds each way.
			if (m_FillDirection)
			{
				m_Fill += Time.deltaTime * m_FillSpeed;
				if (m_Fill > 1)
				{
					m_Fill = 1;
					m_FillDirection = false;
				}
			}
			else
			{
				m_Fill -= Time.deltaTime * m_FillSpeed;
				if (m_Fill < 0)
				{
					m_Fill = 0;
					m_FillDirection = true;
				}
			}

			m_AnimatedCircle.fillAmount = m_Fill;
		}
	}
}
