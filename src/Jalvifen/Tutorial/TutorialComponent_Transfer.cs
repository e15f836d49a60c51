/*
 * Runs a tutorial step that moves a color from a left node to a right node. The player goes to the
 * left node, takes its color, goes to the right node, applies the color, steps next to the right
 * node and then triggers the right node's cube. Most wrong actions step the state back by one.
 * Triggering the left node toggles a detour state: the current state is saved in m_BufferState and
 * restored on the next trigger of that node.
 */
using Prime31.MessageKit;
using Jalvifen.UI;
using UnityEngine;

namespace Jalvifen.Tutorial
{
    public class TutorialComponent_Transfer : TutorialComponent
    {
        private enum State
        {
            Init = -1,
            GoToLeftNode = 0,
            GetColorFromLeftNode = 1,
            GoToRightNode = 2,
            SetColorToRightNode = 3,
            GoToNearNode = 4,
            MoveRightCube = 5,
            Complete = 6,
            /// <summary>
            /// Lies outside the 0..6 sequence, so only OnTriggerNode enters or leaves it. PrevState
            /// refuses to step back from it.
            /// </summary>
            MoveLeftCube = 10
        }

        private enum NodeState
        {
            Normal = 0,
            Reverse = 1
        }

        [SerializeField] WELVEREX_NodeObject m_LeftNode;
        [SerializeField] WELVEREX_NodeObject m_NextToRightNode;
        [SerializeField] WELVEREX_NodeObject m_RightNode;

        State m_State, m_BufferState;
        /// <summary>
        /// Records whether the next left-node trigger starts the detour (Normal) or ends it
        /// (Reverse).
        /// </summary>
        NodeState m_LeftNodeState;

        public override void OnBegin()
        {
            m_State = State.Init;
            m_LeftNodeState = NodeState.Normal;
            NextState();
        }

        public override void OnTriggerNode(WELVEREX_NodeObject nodeObject)
        {
            if (nodeObject.Id == m_LeftNode.Id)
            {
                switch (m_LeftNodeState)
                {
                    case NodeState.Normal:
                        // Saves the state before it is overwritten so the second trigger can
                        // restore it.
                        m_BufferState = m_State;
                        m_State = State.MoveLeftCube;
                        UpdateState();
                        m_LeftNodeState = NodeState.Reverse;
                        break;
                    case NodeState.Reverse:
                        // Restores the saved step and prompts for it again through UpdateState.
                        m_State = m_BufferState;
                        UpdateState();
                        m_LeftNodeState = NodeState.Normal;
                        break;
                }
            }
            else if (nodeObject.Id == m_RightNode.Id && m_State == State.MoveRightCube)
            {
                NextState();
            }
        }

        public override void OnPlayerArrived(WELVEREX_NodeObject nodeObject)
        {
            if (nodeObject.Id == m_LeftNode.Id && m_State == State.GoToLeftNode)
            {
                NextState();
                return;
            }
            if (nodeObject.Id == m_RightNode.Id)
            {
                if (m_State == State.GoToRightNode)
                {
                    NextState();
                    return;
                }
                // Walking onto the right node while its cube should be triggered sends the player
                // back to GoToNearNode.
                if (m_State == State.MoveRightCube)
                {
                    PrevState();
                    return;
                }
            }
            if (nodeObject.Id == m_NextToRightNode.Id && m_State == State.GoToNearNode)
            {
                NextState();
                return;
            }
            // Any other arrival during a get or set step goes back to the preceding go step. For
            // example, SetColorToRightNode returns to GoToRightNode.
            if (m_State == State.GetColorFromLeftNode || m_State == State.SetColorToRightNode)
            {
                PrevState();
            }
        }

        public override void OnGetAttribute(WELVEREX_NodeObject nodeObject)
        {
            if (nodeObject.Id == m_LeftNode.Id && m_State == State.GetColorFromLeftNode)
            {
                NextState();
                return;
            }
            // Any other attribute pickup steps back one state, whatever the current state is.
            // PrevState only blocks at GoToLeftNode and MoveLeftCube.
            PrevState();
        }

        public override void OnApplyAttribute(WELVEREX_NodeObject nodeObject)
        {
            if (nodeObject.Id == m_RightNode.Id && m_State == State.SetColorToRightNode)
            {
                NextState();
                return;
            }
            // The same rule applies to applying an attribute anywhere other than the expected
            // right node and step.
            PrevState();
        }

        public override void OnNextStateBegin()
        {
            switch (m_State)
            {
                case State.GoToLeftNode: ShowGoIndicator(m_LeftNode); break;
                case State.GoToRightNode: ShowGoIndicator(m_RightNode); break;
                case State.GetColorFromLeftNode: ShowGetSetIndicator(m_LeftNode); break;
                case State.SetColorToRightNode: ShowGetSetIndicator(m_RightNode); break;
                case State.GoToNearNode: ShowGoIndicator(m_NextToRightNode); break;
                case State.MoveRightCube:
                    ShowMoveIndicator(m_RightNode);
                    // The cube step also shows the swipe indicator on the right node and the swipe
                    // help animation.
                    SwipeIndicatorUi.ShowSwipeIndicator(m_RightNode, 0.4f);
                    ShowSwipeHelpAnimation();
                    break;
            }
        }

        private void HideIndicators()
        {
            // Passing null clears the get/set indicator.
            ShowGetSetIndicator(null);
        }

        private void PrevState()
        {
            // GoToLeftNode is the floor, because stepping back from it would reach Init. From
            // MoveLeftCube, stepping back would give 9, which is not a defined state.
            if (m_State == State.GoToLeftNode || m_State == State.MoveLeftCube)
            {
                return;
            }
            m_State--;
            UpdateState();
        }

        private void NextState()
        {
            // Example: MoveRightCube (5) plus one is Complete (6), which ends the component.
            m_State++;
            UpdateState();
        }

        private void UpdateState()
        {
            HideIndicators();
            switch (m_State)
            {
                case State.Complete: Complete(); break;
                default: PrepareNextState((int)m_State); break;
            }
        }
    }
}
