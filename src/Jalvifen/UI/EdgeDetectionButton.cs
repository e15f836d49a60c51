using Jalvifen.Framework;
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
			tickGameObject.SetActive(Engine.Settings.Camera.EdgeDetectionEnabled);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			Engine.Settings.Camera.EdgeDetectionEnabled = !Engine.Settings.Camera.EdgeDetectionEnabled;
			tickGameObject.SetActive(Engine.Settings.Camera.EdgeDetectionEnabled);
		}
	}
}
