/*
 * Walks the player through a level's hint action list. A HintBegin message loads the list and
 * posts a level replay with two callbacks, one that enables hints and one that shows the next
 * action. TestPlayerAction then accepts only the current action, waits for a completion message
 * and a 0.2 s pause, and advances. When the list runs out, HintEnd is posted.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using Prime31.MessageKit;
using Jalvifen.LevelManagment;

namespace Jalvifen.HintSystem
{
    public class HintSystemManager : MonoBehaviour
    {
        /// <summary>
        /// Static so any code can check it. While it is false, TestPlayerAction allows every move.
        /// </summary>
        public static bool HintEnabled { get; set; }

        private ActionList currentActionList;
        private ActionList.Action currentAction;
        /// <summary>
        /// -1 means no action has been shown yet. NextHint increments before reading, so the first
        /// action read is index 0.
        /// </summary>
        private int currentActionListIndex;
        /// <summary>
        /// Set when the expected action starts and cleared by HintActionCompleted. While it is set,
        /// every further player action is refused.
        /// </summary>
        private bool waitForActionCompletion;

        private void Awake()
        {
            MessageKit.addObserver(MessageType.HintBegin, HintBegin);
            MessageKit.addObserver(MessageType.HintActionCompleted, onHintActionCompleted);
        }

        private void OnDestroy()
        {
            MessageKit.removeObserver(MessageType.HintBegin, HintBegin);
            MessageKit.removeObserver(MessageType.HintActionCompleted, onHintActionCompleted);
        }

        private void onHintActionCompleted()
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
            // Enabling hints and NextHint are not run here; both are handed to the receiver of the
            // replay message as callbacks.
            MessageKit<System.Action, System.Action>.post(MessageType.ReplayLevel, () => HintEnabled = true, NextHint);
        }

        private void HintEnd()
        {
            HintEnabled = false;
            currentActionList = null;
            currentAction = null;
            currentActionListIndex = -1;
            waitForActionCompletion = false;
            MessageKit.post(MessageType.HintEnd);
        }

        private void NextHint()
        {
            currentActionListIndex++;
            // A null result, past the end of the list or from a null list, ends the hint session.
            currentAction = currentActionList.GetActionAtIndex(currentActionListIndex);
            if (currentAction == null)
            {
                HintEnd();
                return;
            }
            MessageKit<ActionList.Action>.post(MessageType.Hint, currentAction);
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
                // On a matching move this posts the begin message, blocks further moves, and
                // starts a coroutine that advances once completion arrives.
                Prime31.MessageKit.MessageKit.post(MessageType.HintActionBegin);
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
            // Short pause after completion before the next hint is posted.
            yield return new WaitForSeconds(0.2f);
            NextHint();
        }
    }
}
