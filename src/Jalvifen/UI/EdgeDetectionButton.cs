using Jalvifen.Framework.Engine;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Jalvifen.UI
{
	/// <summary>
	/// Manages the activation of the Edge Detection post process visual effect.
	/// </summary>
	public class EdgeDetectionButton : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField]
		private GameObject tickGameObject;

		private void Awake()
		{
			tickGameObject.SetActive(Settings.Camera.EdgeDetectionEnabled);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			Settings.Camera.EdgeDetectionEnabled = !Settings.Camera.EdgeDetectionEnabled;
			tickGameObject.SetActive(Settings.Camera.EdgeDetectionEnabled);
		}
	}
}
