/*
 * Places four trail objects around their parent for a given TRANSPOSE_DIRECTION and hides them
 * otherwise. SetTrail hides all trails, moves the first four to that direction's offsets, then
 * shows them again; UnsetTrail and Awake only hide them, so the trails start hidden.
 */
using UnityEngine;
using Jalvifen.Framework;

namespace Jalvifen.FX
{
    public class CubeTrailFX : MonoBehaviour
    {
        /// <summary>
        /// Needs at least four entries, since SetTrail indexes 0 to 3 directly.
        /// </summary>
        [SerializeField] private GameObject[] m_trails;

        public void SetTrail(TRANSPOSE_DIRECTION direction)
        {
            hideAll();
            // A direction no case matches keeps the previous positions but still shows the trails.
            switch(direction)
            {
                case TRANSPOSE_DIRECTION.HORIZONTAL_X:
                    // For HORIZONTAL_X the trails sit at local z = ±0.5, at heights 0 and -1.
                    m_trails[0].transform.localPosition = new Vector3(0 , 0 , 0.5f);
                    m_trails[1].transform.localPosition = new Vector3(0 , 0 , -0.5f);
                    m_trails[2].transform.localPosition = new Vector3(0 , -1 , 0.5f);
                    m_trails[3].transform.localPosition = new Vector3(0 , -1 , -0.5f);
                break;

                case TRANSPOSE_DIRECTION.HORIZONTAL_Z:
                    // For HORIZONTAL_Z the same layout is turned onto local x = ±0.5.
                    m_trails[0].transform.localPosition = new Vector3(0.5f , 0 , 0);
                    m_trails[1].transform.localPosition = new Vector3(-0.5f , 0 , 0);
                    m_trails[2].transform.localPosition = new Vector3(0.5f , -1 , 0);
                    m_trails[3].transform.localPosition = new Vector3(-0.5f , -1 , 0);
                break;

                case TRANSPOSE_DIRECTION.VERTICAL:
                    // For VERTICAL, one trail goes at each of the four corners (±0.5, ±0.5) at
                    // height -0.5.
                    m_trails[0].transform.localPosition = new Vector3(0.5f , -0.5f , 0.5f);
                    m_trails[1].transform.localPosition = new Vector3(0.5f , -0.5f , -0.5f);
                    m_trails[2].transform.localPosition = new Vector3(-0.5f , -0.5f , 0.5f);
                    m_trails[3].transform.localPosition = new Vector3(-0.5f , -0.5f , -0.5f);
                break;
            }
            showAll();
        }

    	public void UnsetTrail()
        {
            hideAll();
        }

        private void Awake()
        {
            hideAll();
        }

        private void hideAll()
        {
        	m_trails.SetActive(false);
        }

        private void showAll()
        {
        	m_trails.SetActive(true);
        }
    }
}
