/*
 * Animator state behaviour that posts OnSkipPanelAnimationFinalState each time the state it is
 * attached to is entered.
 */
using UnityEngine;
using Prime31.MessageKit;

namespace Jalvifen.UI
{
    public class SkipLevelPanelFinalState : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            MessageKit.post(MessageType.OnSkipPanelAnimationFinalState);
        }
    }
}
