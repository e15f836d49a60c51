/*
 * Runs the shortest tutorial step: the player triggers m_Node twice, once for the tap and once for
 * the reverse. Each trigger advances one state, and the second trigger reaches Complete.
 */
using Jalvifen.UI;
using UnityEngine;

namespace Jalvifen.Tutorial
{
    public class TutorialComponent_Trigger : TutorialComponent
    {
        private enum State
        {
            Init = -1,
            Tap1 = 0,
            TapReverse1 = 1,
            Complete = 2
        }

        [SerializeField] WELVEREX_NodeObject m_Node;

        State m_State;

        public override void OnBegin()
        {
            m_State = State.Init;
            NextState();
        }

        /// <summary>
        /// No node is checked here, so a trigger on any node advances the step.
        /// </summary>
        public override void OnTriggerNode(WELVEREX_NodeObject nodeObject)
        {
            NextState();
        }

        private void NextState()
        {
            m_State++;
            // Clears both indicators before each state; OnNextStateBegin brings them back after
            // the message shows.
            ShowMoveIndicator(null);
            SwipeIndicatorUi.Hide();
            switch (m_State)
            {
                case State.Tap1:
                case State.TapReverse1:
                    PrepareNextState((int)m_State);
                    break;
                case State.Complete:
                    Complete();
                    break;
            }
        }

        public override void OnNextStateBegin()
        {
            switch (m_State)
            {
                case State.Tap1:
                // Both tap states show the same prompts on the same node.
                case State.TapReverse1:
                    ShowSwipeHelpAnimation();
                    ShowMoveIndicator(m_Node);
                    SwipeIndicatorUi.ShowSwipeIndicator(m_Node);
                    break;
            }
        }
    }
}
