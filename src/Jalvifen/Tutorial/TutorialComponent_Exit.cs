/*
 * One-step tutorial that ends when the player reaches m_ExitNode. On Awake it spawns the exit line
 * effect under m_ExitTransform and gives the GoToNodeCollider found by GetComponentInChildren a
 * portal effect created there.
 */
using UnityEngine;
using Jalvifen.Framework;
using Jalvifen.FX;

namespace Jalvifen.Tutorial
{
    public class TutorialComponent_Exit : TutorialComponent
    {
        private enum State
        {
            Init = -1,
            Exit = 0,
            Complete = 1,
        }

        [SerializeField]
        private WELVEREX_NodeObject m_ExitNode;

        [SerializeField]
        private Transform m_ExitTransform;

        private State m_State;

        private void Awake()
        {
            Instantiate( Engine.Settings.DynamicCubeSettings.exitLineFx, m_ExitTransform );
            // Needs a GoToNodeCollider on this object or one of its children.
            GetComponentInChildren<GoToNodeCollider>().SetPortalFx( PortalFx.Instantiate( m_ExitTransform ) );
        }

        public override void OnBegin()
        {
            m_State = State.Init;
            NextState();
        }

        private void NextState()
        {
            // From Init (-1), the first call lands on Exit (0). Arriving at the exit node then
            // moves it to Complete (1).
            m_State++;

            switch( m_State )
            {
                case State.Exit:
                    PrepareNextState( (int)m_State );
                    break;
                case State.Complete:
                    Complete();
                    break;
            }
        }

        public override void OnPlayerArrived( WELVEREX_NodeObject nodeObject )
        {
            // Matched by Id, so arrivals at any other node are ignored.
            if( nodeObject.Id == m_ExitNode.Id )
                NextState();
        }

        public override void OnNextStateBegin()
        {
            if( m_State == State.Exit )
                ShowGoIndicator( m_ExitNode );
        }
    }
}
