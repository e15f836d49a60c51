using UnityEngine;
using System.Collections;
using Prime31;
using Prime31.MessageKit;
using Jalvifen.LevelManagment;

namespace Jalvifen.HintSystem
{
    public class HintSystemManager : MonoBehaviour
    {
        public static bool HintEnabled { get; set; }

        private ActionList currentActionList;
        private ActionList.Action currentAction;
        private int currentActionListIndex;
        private bool waitForActionCompletion;

        private void Awake()
        {
            MessageKit.addObserver(2000, HintBegin);
            MessageKit.addObserver(2004, onHintActioCompleted);
        }

        private void OnDestroy()
        {
            MessageKit.removeObserver(2000, HintBegin);
            MessageKit.removeObserver(2004, onHintActioCompleted);
        }

        private void onHintActioCompleted()
        {
            waitForActionCompletion = false;
        }

        private void HintBegin()
        {
            currentActionList = LevelManager.CurrentLevel.Hint;
            if (currentActionList == null)
            {
                Debug.LogWarning("Hint ActionList is missing from this level.");
                return;
            }
            currentAction = null;
            currentActionListIndex = -1;
            waitForActionCompletion = false;
            MessageKit<System.Action, System.Action>.post(12, () => HintEnabled = true, NextHint);
        }

        private void HintEnd()
        {
            HintEnabled = false;
            currentActionList = null;
            currentAction = null;
            currentActionListIndex = -1;
            waitForActionCompletion = false;
            MessageKit.post(2002);
        }

        private void NextHint()
        {
            currentActionListIndex++;
            currentAction = currentActionList.GetActionAtIndex(currentActionListIndex);
            if (currentAction == null)
            {
                HintEnd();
                return;
            }
            MessageKit<ActionList.Action>.post(2001, currentAction);
        }

        public bool TestPlayerAction(ActionType type, int nodeId)
        {
            if (!HintEnabled)
            {
                return true;
            }
            if (waitForActionCompletion)
            {
                return false;
            }
            if (currentAction.Is(type, nodeId))
            {
                Prime31.MessageKit.MessageKit.post(2003);
                waitForActionCompletion = true;
                StartCoroutine(waitForNextHint());
                return true;
            }
            return false;
        }

        private IEnumerator waitForNextHint()
        {
            while (waitForActionCompletion)
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.2f);
            NextHint();
        }
    }
}
