/*
 * Two-point line between given positions, each lowered by half a unit, with a start marker that
 * Init tints; the object stays hidden until UpdateLine places and shows it.
 */
using UnityEngine;

namespace Jalvifen.UI
{
	public class AttributeStateLine : MonoBehaviour
	{

		private Vector3 positionOffset = Vector3.down * 0.5f;

		[SerializeField]
		private LineRenderer lineRenderer;

		[SerializeField]
		private GameObject startObject;

		private void Awake ()
		{
			
		}

		public void Init (Color color)
		{
			MeshRenderer meshRenderer = startObject.GetComponent<MeshRenderer>();
			// Only RGB comes from the given colour; the material keeps its existing alpha.
			meshRenderer.material.color = new Color (color.r, color.g, color.b, meshRenderer.material.color.a);

			HideLine ();
		}

		public void HideLine ()
		{
			gameObject.SetActive (false);
			startObject.SetActive (false);
		}

		public void UpdateLine (Vector3 startPosition, Vector3 endPosition)
		{
			startPosition += positionOffset;
			endPosition += positionOffset;
			startObject.transform.position = startPosition;
			lineRenderer.SetPosition (0, startPosition);
			lineRenderer.SetPosition (1, endPosition);
			gameObject.SetActive (true);
			startObject.SetActive (true);
		}
	}
}
