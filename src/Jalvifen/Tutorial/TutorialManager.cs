/*
 * Runs the tutorial as an ordered array of TutorialComponents and forwards node events from
 * MessageKit to the current one. A component calls PrepareNextState or PrepareNextComponent, which
 * disable taps, hide indicators and tell the message animator to hide. When the animator reports
 * Hide, the localized text is swapped in and shown. When it reports Show, either the component's
 * OnNextStateBegin runs and taps come back, or, after a component's last state, the next component
 * starts. After the last component the tutorial canvas is disabled.
 */
using WELVEREX.Language;
using WELVEREX.TextDB;
using Prime31.MessageKit;
using Jalvifen.Audio;
using Jalvifen.Framework;
using Jalvifen.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.Tutorial
{
    public class TutorialManager : MonoBehaviour
    {
        private readonly int SHOW_MESSAGE_BOOL_ANIM_PARAM = Animator.StringToHash("ShowBool");

        [SerializeField] bool m_DisableTutorial;
        [SerializeField] Canvas m_TutorialCanvas;
        [SerializeField] TutorialProgressManager m_ProgressManager;
        [SerializeField] TextMeshProUGUI m_Text;
        [SerializeField] Button m_ExitButton;
        [SerializeField] Button m_LanguageButton;
        [SerializeField] GenericMenuAnimatorUi m_LanguageAnimator;
        [SerializeField] TutorialComponent[] m_TutorialComponents;
        [SerializeField] Animator m_Animator;
        [SerializeField] TutorialSwipeHelpPanel m_SwipePanel;

        /// <summary>
        /// -1 means no component has started; Start and NextComponent move it to 0.
        /// </summary>
        int m_ComponentIndex = -1;
        string m_Message;
        /// <summary>
        /// Set by UpdateMessage; tells the Show callback to advance to the next component instead
        /// of starting the next state.
        /// </summary>
        bool m_IsLastState;

        private void Awake()
        {
            MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.PlayerArrivedOnCube, OnPlayerArrived);
            MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.TriggerNodeWithAttribute, OnTriggerNode);
            MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.ApplyAttributeToNode, OnApplyAttribute);
            MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.GetAttributeFromNode, OnGetAttribute);
            MessageKit<TutorialMessageAnimatorState>.addObserver(MessageType.TutorialAnimatorState, MessageAnimatorCallback);
            MessageKit.post(MessageType.TutorialBegin);
            m_ExitButton.onClick.AddListener(OnClickExitButton);
            // The exit button appears only when it is not the first time; the language button
            // appears only on the first time.
            m_ExitButton.gameObject.SetActive(!Engine.IsFirstTime);
            m_LanguageButton.onClick.AddListener(OnClickLanguageButton);
            m_LanguageButton.gameObject.SetActive(Engine.IsFirstTime);

            m_Text.font = LanguageManager.currentFontAsset;

            // When the text database reinitializes, the font is reapplied and the current message
            // tag is translated again.
            TextDatabaseManager.OnTextDatabaseInit += TranslateText;
        }

        private void OnDestroy()
        {
            MessageKit<WELVEREX_NodeObject>.removeObserver(MessageType.PlayerArrivedOnCube, OnPlayerArrived);
            MessageKit<WELVEREX_NodeObject>.removeObserver(MessageType.TriggerNodeWithAttribute, OnTriggerNode);
            MessageKit<WELVEREX_NodeObject>.removeObserver(MessageType.ApplyAttributeToNode, OnApplyAttribute);
            MessageKit<WELVEREX_NodeObject>.removeObserver(MessageType.GetAttributeFromNode, OnGetAttribute);
            MessageKit<TutorialMessageAnimatorState>.removeObserver(MessageType.TutorialAnimatorState, MessageAnimatorCallback);
            TextDatabaseManager.OnTextDatabaseInit -= TranslateText;
        }

        private void TranslateText()
        {
            m_Text.font = LanguageManager.currentFontAsset;
            m_Text.text = TextDatabaseManager.T(m_Message);
        }

        private void OnClickLanguageButton()
        {
            this.PlaySoundFx(SoundFxEvent.ButtonClose);
            m_LanguageAnimator.Open();
        }

        private void OnClickExitButton()
        {
            this.PlaySoundFx(SoundFxEvent.ButtonClose);
            // Disabling the button means a second click cannot post TutorialEnd again.
            m_ExitButton.interactable = false;
            MessageKit.post(MessageType.TutorialEnd);
            this.GoToMainMenu(false);
        }

        /// <summary>
        /// The four node handlers pass each event straight to the current component.
        /// </summary>
        private void OnPlayerArrived(WELVEREX_NodeObject nodeObject)
        {
            m_TutorialComponents[m_ComponentIndex].OnPlayerArrived(nodeObject);
        }

        private void OnTriggerNode(WELVEREX_NodeObject nodeObject)
        {
            m_TutorialComponents[m_ComponentIndex].OnTriggerNode(nodeObject);
        }

        private void OnApplyAttribute(WELVEREX_NodeObject nodeObject)
        {
            m_TutorialComponents[m_ComponentIndex].OnApplyAttribute(nodeObject);
        }

        private void OnGetAttribute(WELVEREX_NodeObject nodeObject)
        {
            m_TutorialComponents[m_ComponentIndex].OnGetAttribute(nodeObject);
        }

        private void Start()
        {
            // Resets the message animator to hidden with an empty tag before the first component
            // starts.
            UpdateMessage(string.Empty);
            m_ComponentIndex = -1;
            NextComponent();
        }

        public void PrepareNextState(string messageTextTag, int stateIndex)
        {
            // Taps stay off until the Show callback turns them back on after the new message is
            // visible.
            beyond.Inputs.InputManager.tapEnable = false;
            PlayerActionIndicatorUi.HideIndicator();
            SwipeIndicatorUi.Hide();
            UpdateMessage(messageTextTag);
            m_ProgressManager.UpdateProgress(stateIndex);
        }

        private void UpdateMessage(string messageTextTag, bool isLastState = false)
        {
            m_Message = messageTextTag;
            m_IsLastState = isLastState;
            // Always starts by hiding the message; showing it is left to MessageAnimatorCallback.
            m_Animator.SetBool(SHOW_MESSAGE_BOOL_ANIM_PARAM, false);
        }

        private void MessageAnimatorCallback(TutorialMessageAnimatorState state)
        {
            switch (state)
            {
                case TutorialMessageAnimatorState.Hide:
                    // The text is changed while hidden, so the swap is not visible.
                    m_Text.text = TextDatabaseManager.T(m_Message);
                    m_Animator.SetBool(SHOW_MESSAGE_BOOL_ANIM_PARAM, true);
                    break;
                case TutorialMessageAnimatorState.Show:
                    if (m_IsLastState)
                    {
                        NextComponent();
                        break;
                    }
                    m_TutorialComponents[m_ComponentIndex].OnNextStateBegin();
                    beyond.Inputs.InputManager.tapEnable = true;
                    break;
            }
        }

        public void PrepareNextComponent()
        {
            beyond.Inputs.InputManager.tapEnable = false;
            PlayerActionIndicatorUi.HideIndicator();
            SwipeIndicatorUi.Hide();
            UpdateMessage(JalvifenTextTag.TXT_TUTORIAL_STATE_END.ToString(), true);
            m_ProgressManager.FillAll();
        }

        private void NextComponent()
        {
            // Skips closing on the first call, when the index is still -1.
            if (m_ComponentIndex > -1 && m_ComponentIndex < m_TutorialComponents.Length)
            {
                m_TutorialComponents[m_ComponentIndex].Close();
                // Posts the index of the component that just finished.
                MessageKit<int>.post(MessageType.ShowHelpPanel, m_ComponentIndex);
            }

            m_ComponentIndex++;
            if (Engine.IsFirstTime)
            {
                // Reports the new index: 1 after the first component ends, and Length once all
                // have ended.
                AnalyticsManager.TutorialCompletePart(m_ComponentIndex);
            }

            // The index reaching Length means every component has run.
            if (m_ComponentIndex == m_TutorialComponents.Length)
            {
                CompleteTutorial();
            }
            else
            {
                m_TutorialComponents[m_ComponentIndex].Init(this, m_ProgressManager);
            }
        }

        private void CompleteTutorial()
        {
            m_TutorialCanvas.enabled = false;
        }

        public void ShowSwipeHelpAnimation()
        {
            // The swipe panel is optional; a null panel is skipped.
            if (m_SwipePanel != null)
            {
                m_SwipePanel.Show();
            }
        }

        public void HideSwipeHelpAnimation()
        {
            if (m_SwipePanel != null)
            {
                m_SwipePanel.Close();
            }
        }
    }
}
