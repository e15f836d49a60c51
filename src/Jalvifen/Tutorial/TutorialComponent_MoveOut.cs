/*
 * Runs one tutorial step: the player moves out to a static node, then triggers a dynamic node. A
 * small state machine drives it, and its numeric value doubles as the progress index sent to
 * PrepareNextState. Arriving on nodes moves the state forward or back, and getting or applying an
 * attribute jumps it to a side state or back to the start. Reaching Complete ends the step.
 */
using Prime31.MessageKit;
using Jalvifen.UI;
using UnityEngine;

namespace Jalvifen.Tutorial
{
    public class TutorialComponent_MoveOut : TutorialComponent
    {
        private enum State
        {
            Init = -1,
            MoveOut = 0,
            Trigger = 1,
            Complete = 2,
            /// <summary>
            /// SetColor sits outside the 0..2 run, so Next/Prev arithmetic never lands on it. Only
            /// OnGetAttribute enters it, and OnApplyAttribute returns to MoveOut.
            /// </summary>
            SetColor = 10
        }

        [SerializeField] WELVEREX_NodeObject m_DynamicNode;
        [SerializeField] WELVEREX_NodeObject m_StaticNode;

        State m_State;

        public override void OnBegin()
        {
            m_State = State.Init;
            NextState();
        }

        private void PrevState()
        {
            // Enum arithmetic: Trigger minus one is MoveOut.
            m_State--;
            UpdateState();
        }

        private void NextState()
        {
            m_State++;
            UpdateState();
        }

        private void UpdateState()
        {
            // Clears the move indicator on every transition. OnNextStateBegin shows it again for
            // the new state once the message has appeared.
            ShowMoveIndicator(null);
            switch (m_State)
            {
                case State.Complete: Complete(); break;
                // SetColor also lands here, so PrepareNextState receives 10 as the state index.
                default: PrepareNextState((int)m_State); break;
            }
        }

        public override void OnPlayerArrived(WELVEREX_NodeObject nodeObject)
        {
            if (m_State == State.MoveOut)
            {
                if (nodeObject.Id == m_StaticNode.Id)
                {
                    NextState();
                }
                return;
            }
            if (m_State == State.Trigger)
            {
                if (nodeObject.Id == m_DynamicNode.Id)
                {
                    // Walking onto the dynamic node instead of triggering it sends the player back
                    // to MoveOut.
                    PrevState();
                }
            }
        }

        public override void OnGetAttribute(WELVEREX_NodeObject nodeObject)
        {
            m_State = State.SetColor;
            UpdateState();
        }

        public override void OnApplyAttribute(WELVEREX_NodeObject nodeObject)
        {
            m_State = State.MoveOut;
            UpdateState();
        }

        public override void OnTriggerNode(WELVEREX_NodeObject nodeObject)
        {
            if (nodeObject.Id == m_DynamicNode.Id && m_State == State.Trigger)
            {
                NextState();
            }
        }

        /// <summary>
        /// Shows the indicator for the current state. SetColor shows none.
        /// </summary>
        public override void OnNextStateBegin()
        {
            switch (m_State)
            {
                case State.MoveOut: ShowGoIndicator(m_StaticNode); break;
                case State.Trigger: ShowMoveIndicator(m_DynamicNode); break;
            }
        }
    }
}
