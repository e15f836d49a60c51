/*
 * Fires a show trigger on an animator when a TryToFollowPath message names any node in a
 * serialized set and that node is not at the second-state z. Awake indexes the nodes by Id.
 * Duplicate ids in the array make Dictionary.Add throw.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31.MessageKit;

namespace Jalvifen.UI
{
    public class CheckTapSideTutorialHintManager : MonoBehaviour
    {
        [SerializeField]
        private WELVEREX_NodeObject[] m_nodeObjects;
        [SerializeField]
        private float secondStateZPosition;
        [SerializeField]
        private Animator animator;

        private readonly int SHOW_TRIGGER_ANIM_PARAM_ID = Animator.StringToHash("showTrigger");

        private Dictionary<int, WELVEREX_NodeObject> m_nodeObjectsDictionary = new Dictionary<int, WELVEREX_NodeObject>();

        private void Awake()
        {
            for(int i = 0; i < m_nodeObjects.Length; i++)
            {
                m_nodeObjectsDictionary.Add(m_nodeObjects[i].Id, m_nodeObjects[i]);
            }
            MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.TryToFollowPath, checkCubes);
        }

        private void OnDestroy()
        {
            MessageKit<WELVEREX_NodeObject>.removeObserver(MessageType.TryToFollowPath, checkCubes);
        }


        private void checkCubes(WELVEREX_NodeObject nodeObject)
        {
            if (!m_nodeObjectsDictionary.ContainsKey(nodeObject.Id)) return;
            // Mathf.Epsilon is the smallest positive float, so only an exactly equal z counts as
            // the second state; any other z fires the trigger.
            if (Mathf.Abs(nodeObject.transform.position.z - secondStateZPosition) < Mathf.Epsilon) return;
            showMessage();
        }


        private void showMessage()
        {
            animator.SetTrigger(SHOW_TRIGGER_ANIM_PARAM_ID);
        }
    }
}
