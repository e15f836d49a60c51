/*
 * Fades an image's alpha by the target's height between two pivots, every frame and also in edit
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.UI
{
	[ExecuteInEditMode]
	public class CreditsCanvasFadeFX : MonoBehaviour
	{

		[SerializeField]
		private Image m_Image;
		
		[SerializeField]
		private Transform m_Pivot_1;
		
		[SerializeField]
		private Transform m_Pivot_2;

		[SerializeField]
		private Transform m_Target;

		[SerializeField]
		[Range(0.0f,1.0f)]
		private float m_MinAlpha;

		[SerializeField]
		[Range(0.0f,1.0f)]
		private float m_MaxAlpha;
		
		[SerializeField]
		[Range(0.0f,1.0f)]
		private float m_CurrentAlpha;

		private Color m_Color;

		void Start ()
		{
			// RGB is captured once here; each Update writes this cached colour back, so later
			// tints other than alpha are overwritten.
			m_Color = m_Image.color;
			m_CurrentAlpha = m_Image.color.a;
		}

		// Update is called once per frame
		void Update ()
		{
			// InverseLerp clamps to 0..1, so a target halfway between the pivots gets alpha midway
			// between min and max, and past either pivot it holds that end's alpha.
			m_CurrentAlpha = Mathf.Lerp (m_MinAlpha, m_MaxAlpha, Mathf.InverseLerp (m_Pivot_1.position.y, m_Pivot_2.position.y, m_Target.position.y));
		
			m_Color.a = m_CurrentAlpha;
		
			m_Image.color = m_Color;
		}
	}
}
