/*
 * Tutorial that sends the player to two nodes from m_NodeList in order. Each arrival at the
 * current target advances to the next one, and the component completes after the second.
 */
using UnityEngine;

namespace Jalvifen.Tutorial
{
    public class TutorialComponent_Jump : TutorialComponent
    {
        private enum State
        {
            Init = -1,
            Node1 = 0,
            Node2 = 1,
            Complete = 2,
        }

        [SerializeField]
        private WELVEREX_NodeObject[] m_NodeList;

        /// <summary>
        /// Incremented in step with m_State, so after each NextState it equals the state value:
        /// Node1 targets m_NodeList[0] and Node2 targets m_NodeList[1]. The list needs at least two
        /// entries.
        /// </summary>
        private int m_NodeIndex;

        private State m_State;

        public override void OnBegin()
        {
            m_NodeIndex = -1;
            m_State = State.Init;
            NextState();
        }

        public override void OnPlayerArrived( WELVEREX_NodeObject nodeObject )
        {
            // Only an arrival at the current target node advances the state.
            if( nodeObject.Id == m_NodeList[m_NodeIndex].Id )
                NextState();
        }

        private void NextState()
        {
            m_NodeIndex++;
            m_State++;

            switch( m_State )
            {
                case State.Node1:
                case State.Node2:
                    PrepareNextState( (int)m_State );
                    break;
                case State.Complete:
                    Complete();
                    break;
            }
        }

        public override void OnNextStateBegin()
        {
            switch( m_State )
            {
                case State.Node1:
                case State.Node2:
                    ShowGoIndicator( m_NodeList[m_NodeIndex] );
                    break;
            }
        }
    }
}
