/*
 * Runs a tutorial step in which the player triggers the first node and then the second. During the
 * first move, a UI message is shown with a line running from the second node to a UI anchor.
 * Triggering the first node again during the second move steps back. Reaching Complete ends the
 * step.
 */
using Prime31.MessageKit;
using Jalvifen.UI;
using UnityEngine;

namespace Jalvifen.Tutorial
{
    public class TutorialComponent_Visibility : TutorialComponent
    {
        private enum State
        {
            Init = -1,
            Move_1 = 0,
            Move_2 = 1,
            Complete = 2
        }

        [SerializeField] WELVEREX_NodeObject m_FirstNode;
        [SerializeField] WELVEREX_NodeObject m_SecondNode;

        [SerializeField] GameObject m_UiMessage;
        [SerializeField] Transform m_UiLineAnchor;
        [SerializeField] LineRenderer m_LineRenderer;
        [SerializeField] Camera m_Camera;

        State m_State;

        protected override void OnStart()
        {
            m_UiMessage.SetActive(false);
        }

        /// <summary>
        /// Runs every frame, even while the line is hidden. The anchor's position is treated as a
        /// screen point and converted to world space with m_Camera, so the line's far end follows
        /// the UI element.
        /// </summary>
        private void Update()
        {
            // World space is set so that point 0 matches the node's world position.
            m_LineRenderer.useWorldSpace = true;
            m_LineRenderer.SetPosition(0, m_SecondNode.transform.position);
            m_LineRenderer.SetPosition(1, m_Camera.ScreenToWorldPoint(m_UiLineAnchor.position));
        }

        private void ShowVisibilityUiMessage()
        {
            m_UiMessage.SetActive(true);
            m_LineRenderer.gameObject.SetActive(true);
        }

        private void HideVisibilityUiMessage()
        {
            m_UiMessage.SetActive(false);
            m_LineRenderer.gameObject.SetActive(false);
        }

        public override void OnBegin()
        {
            ShowMoveIndicator(null);
            m_State = State.Init;
            // The message is switched on before NextState runs; Move_1's OnNextStateBegin then
            // shows the line with it.
            m_UiMessage.SetActive(true);
            NextState();
        }

        public override void OnNextStateBegin()
        {
            switch (m_State)
            {
                case State.Move_1:
                    ShowMoveIndicator(m_FirstNode);
                    SwipeIndicatorUi.ShowSwipeIndicator(m_FirstNode);
                    ShowVisibilityUiMessage();
                    ShowSwipeHelpAnimation();
                    break;
                case State.Move_2:
                    ShowMoveIndicator(m_SecondNode);
                    SwipeIndicatorUi.ShowSwipeIndicator(m_SecondNode, 0.4f);
                    // The message and line are hidden for the second move.
                    HideVisibilityUiMessage();
                    ShowSwipeHelpAnimation();
                    break;
                // Covers Init and Complete: the swipe hints are removed.
                default:
                    SwipeIndicatorUi.Hide();
                    HideSwipeHelpAnimation();
                    break;
            }
        }

        public override void OnTriggerNode(WELVEREX_NodeObject nodeObject)
        {
            if (m_State == State.Move_1)
            {
                if (nodeObject.Id == m_FirstNode.Id)
                {
                    NextState();
                }
                return;
            }

            if (m_State == State.Move_2)
            {
                // Triggering the first node again reverses it, so the step goes back to Move_1 and
                // prompts for it again.
                if (nodeObject.Id == m_FirstNode.Id)
                {
                    PrevState();
                    return;
                }
                if (nodeObject.Id == m_SecondNode.Id)
                {
                    NextState();
                }
            }
        }

        private void PrevState()
        {
            m_State--;
            UpdateState();
        }

        private void NextState()
        {
            m_State++;
            UpdateState();
        }

        /// <summary>
        /// Init has no case here, so only the two move states and Complete act.
        /// </summary>
        private void UpdateState()
        {
            switch (m_State)
            {
                case State.Move_1:
                case State.Move_2: PrepareNextState((int)m_State); break;
                case State.Complete: Complete(); break;
            }
        }
    }
}
