/*
 * Animator state behaviour for the tutorial. It posts Hide on the TutorialAnimatorState message
 * when a state tagged HideState is entered, and Show when that state is exited.
 */
using UnityEngine;
using Prime31.MessageKit;

namespace Jalvifen.Tutorial
{
    public class TutorialAnimatorState : StateMachineBehaviour
    {
        private const string HIDE_STATE_TAG = "HideState";
        private const string SHOW_STATE_TAG = "ShowState";

        public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
        {
            if( stateInfo.IsTag( HIDE_STATE_TAG ) )
            {
                MessageKit<TutorialMessageAnimatorState>.post( MessageType.TutorialAnimatorState, TutorialMessageAnimatorState.Hide );
            }
        }

        /// <summary>
        /// Show is tied to leaving the HideState-tagged state, not to entering a ShowState-tagged
        /// one.
        /// </summary>
        public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
        {
            if( stateInfo.IsTag( HIDE_STATE_TAG ) )
            {
                MessageKit<TutorialMessageAnimatorState>.post( MessageType.TutorialAnimatorState, TutorialMessageAnimatorState.Show );
            }
        }
    }
}
