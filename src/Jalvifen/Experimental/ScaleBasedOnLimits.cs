/*
 * Each frame, also in edit mode, places this object at the midpoint of two transforms and
 * stretches it along x to their distance, like a bar between them.
 */
using UnityEngine;

namespace Jalvifen.Experimental
{
    [ExecuteInEditMode]
    public class ScaleBasedOnLimits : MonoBehaviour
    {
        [SerializeField]
        private Transform limitA;

        [SerializeField]
        private Transform limitB;

        private void Start()
        {
        }

        private void Update()
        {
            // If either limit is missing, the transform is left as it is.
            if (limitA == null)
                return;

            if (limitB == null)
                return;

            var center = (limitB.position - limitA.position) * 0.5f + limitA.position;
            var distance = Vector3.Distance(limitA.position, limitB.position);

            // Thickness falls from 0.8 at distance 0 to 0.2 at distance 8 or more; at distance 4
            // it is 0.5.
            var thickness = Mathf.Lerp(0.8f, 0.2f, Mathf.InverseLerp(0, 8, distance));
                
            transform.position = center;
            transform.localScale = new Vector3(distance, thickness, thickness);
        }
    }
}
