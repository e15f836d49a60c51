/*
 * Draws a line from a UI element to a world object, refreshed every frame and also in edit mode;
 * SetLineTransforms rebinds both ends.
 */
using UnityEngine;

namespace Jalvifen.UI
{
	[ExecuteInEditMode]
	public class LineManager : MonoBehaviour
	{
		[SerializeField]
		private Vector2 offset;

		[SerializeField]
		private RectTransform elementRectTransform;
		
		[SerializeField]
		private Transform objectTransform;

		private LineRenderer lineRenderer;

		private Vector3 canvasObjectWorldPosition;

		private void Start()
		{
			lineRenderer = GetComponent<LineRenderer>();
		}

		public void SetLineTransforms (RectTransform rectTransform, Transform objectTransform)
		{
			elementRectTransform = rectTransform;
			this.objectTransform = objectTransform;
		}

		// Update is called once per frame
		void Update ()
		{
			// With either end missing the line keeps its last positions.
			if (elementRectTransform == null || objectTransform == null)
			{
				return;
			}

			// The element's position plus offset is treated as a screen point and projected onto
			// the element's rectangle plane with the main camera, giving the line's world-space
			// start.
			RectTransformUtility.ScreenPointToWorldPointInRectangle (elementRectTransform, elementRectTransform.position + (Vector3)offset, Camera.main, out canvasObjectWorldPosition);
			
			lineRenderer.SetPosition (0, canvasObjectWorldPosition);
			lineRenderer.SetPosition (1, objectTransform.position);
		}
	}
}
