/*
 * Shows a tutorial hint when a TryToFollowPath message names one particular node while that node
 * is not at its second-state z. The hint hides again once the node has moved more than 0.1 from
 * its starting z. Awake records that start, rounded to a whole number, and hides the hint.
 * Messages only show the hint, and Update only hides it.
 */
using UnityEngine;
using Prime31.MessageKit;

namespace Jalvifen.UI
{
    public class CheckTapSideTutorialHintBehaviour : MonoBehaviour
    {
        [SerializeField]
        private WELVEREX_NodeObject m_nodeObject;
        [SerializeField]
        private float secondStateZPosition;
        [SerializeField]
        private GameObject uiObject;

        private int initZPosition;

        private void Awake()
        {
            if (uiObject == null) uiObject = this.gameObject;
            initZPosition = Mathf.RoundToInt(m_nodeObject.transform.position.z);
            hideUI();

            MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.TryToFollowPath, checkCubes);
        }

        private void OnDestroy()
        {
            MessageKit<WELVEREX_NodeObject>.removeObserver(MessageType.TryToFollowPath, checkCubes);
        }


        private void checkCubes(WELVEREX_NodeObject nodeObject)
        {

            if (nodeObject.Id != m_nodeObject.Id) return;
            if (Mathf.Abs(nodeObject.transform.position.z - secondStateZPosition) < Mathf.Epsilon) return;
            showUI();
        }


        private void showUI()
        {
            uiObject.SetActive(true);
        }

        private void hideUI()
        {
            uiObject.SetActive(false);
        }

        private void Update()
        {
            // With a rounded start of 2, a z of 2.05 keeps the hint and a z of 2.2 hides it.
            if (Mathf.Abs(m_nodeObject.transform.position.z - initZPosition) > 0.1f)
            {
                uiObject.SetActive(false);
            }
        }
    }
}
