/*
 * Screen-space marker for the level exit. Init binds it to an ExitLevel and subscribes to camera
 * zoom, which rescales it by the shared zoom curve. Each frame it follows the exit point and spins
 * at the configured speed.
 */
using Jalvifen.Framework;
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.UI
{
	public class ExitInfoItem : MonoBehaviour
	{
		private ExitLevel m_exitLevel;

		public ExitInfoItem Init (ExitLevel exitLevel)
		{
			m_exitLevel = exitLevel;
			gameObject.SetActive (true);

			MessageKit<float>.addObserver (MessageType.OnCameraZoomValueChanged, OnCameraZoomValueChanged);

			return this;
		}

		private void OnDestroy ()
		{
			MessageKit<float>.removeObserver (MessageType.OnCameraZoomValueChanged, OnCameraZoomValueChanged);
		}
		
		private void OnCameraZoomValueChanged (float orthographicSize)
		{
			transform.localScale = Vector3.one * Engine.Settings.UI.AttributeInfoUIZoomCurve.Evaluate(orthographicSize);
		}

		private void Update ()
		{
			UpdateUI ();
		}

		private void UpdateUI ()
		{
			// Before Init supplies an exit, the marker neither moves nor spins.
			if (m_exitLevel == null)
			{
				return;
			}
			
			transform.position = m_exitLevel.GetExitPoint().ToScreenPosition();
			transform.Rotate (transform.forward, Engine.Settings.UI.ExitInfoItemRotationSpeed * Time.deltaTime);
		}
	}
}
