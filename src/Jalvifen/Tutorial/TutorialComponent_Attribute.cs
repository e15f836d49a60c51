/*
 * Two-step tutorial: the player gets an attribute and then applies it. Any get or apply event,
 * whichever node it comes from, advances the state, and reaching Complete ends the component.
 */
using UnityEngine;

namespace Jalvifen.Tutorial
{
    public class TutorialComponent_Attribute : TutorialComponent
    {
        private enum State
        {
            /// <summary>
            /// Init is -1, so the first increment in NextState lands on 0. State values also serve
            /// as text indices: 0 for get, 1 for set.
            /// </summary>
            Init = -1,
            GetAttribute1 = 0,
            SetAttribute1 = 1,
            Complete = 2,
        }

        [SerializeField]
        private WELVEREX_NodeObject m_Node;

        private State m_State;

        public override void OnBegin()
        {
            m_State = State.Init;
            NextState();
        }

        /// <summary>
        /// Get and apply events both call NextState, so the step order comes from the state count,
        /// not from the event kind.
        /// </summary>
        public override void OnGetAttribute( WELVEREX_NodeObject nodeObject )
        {
            NextState();
        }

        public override void OnApplyAttribute( WELVEREX_NodeObject nodeObject )
        {
            NextState();
        }

        public override void OnNextStateBegin()
        {
            switch( m_State )
            {
                case State.GetAttribute1:
                case State.SetAttribute1:
                    ShowGetSetIndicator( m_Node );
                    break;
            }
        }

        private void NextState()
        {
            m_State++;
            // The get/set indicator is reset with null on every step, before OnNextStateBegin
            // shows it on m_Node again.
            ShowGetSetIndicator( null );

            if( m_State == State.Complete )
            {
                Complete();
                return;
            }

            PrepareNextState( (int)m_State );
        }
    }
}
