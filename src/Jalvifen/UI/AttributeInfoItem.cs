/*
 * Per-mechanism label inside the attribute info panel. Init fills the display with direction and
 * transposition, then subscribes to the panel's show event and to camera-zoom messages that
 * rescale it by the shared zoom curve. Every frame it follows the mechanism's node in screen
 * space. OnDestroy removes both subscriptions, so it relies on Init having set the panel.
 */
using Jalvifen.Framework;
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.UI
{
	public class AttributeInfoItem : MonoBehaviour
	{
		[SerializeField]
		private AttributeInfoDisplay attributeInfoDisplay;

		private TransportationMechanism mechanism;

		public TransportationMechanism Mechanism { get { return mechanism; } }

		private AttributeInfoPanel panel;

		public AttributeInfoItem Init (TransportationMechanism mechanism, AttributeInfoPanel panel)
		{
			this.mechanism = mechanism;

			attributeInfoDisplay.Clear ();
			attributeInfoDisplay.DisplayDirection (mechanism, true);
			attributeInfoDisplay.DisplayTranspositionNumber (mechanism);

			gameObject.SetActive (true);
			attributeInfoDisplay.Show ();

			this.panel = panel;
			this.panel.onPanelShow += OnPanelShow;
			
			MessageKit<float>.addObserver (MessageType.OnCameraZoomValueChanged, OnCameraZoomValueChanged);

			return this;
		}

		private void OnDestroy ()
		{
			panel.onPanelShow -= OnPanelShow;
			
			MessageKit<float>.removeObserver (MessageType.OnCameraZoomValueChanged, OnCameraZoomValueChanged);
		}

		/// <summary>
		/// The direction is redrawn on every show and hide, because the real direction flips once
		/// the mechanism has left its original location.
		/// </summary>
		private void OnPanelShow (bool isVisible)
		{
			attributeInfoDisplay.DisplayDirection (mechanism, true);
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
			// With no node the display is hidden; it reappears on the first frame a node is set
			// again.
			if (mechanism.node == null)
			{
				attributeInfoDisplay.Hide ();
				return;
			}

			attributeInfoDisplay.Show ();
			transform.position = mechanism.node.transform.position.ToScreenPosition();
		}
	}
}
