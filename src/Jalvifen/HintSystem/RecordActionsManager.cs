/*
 * Records node actions into an ActionList and later replays them one step at a time to check each
 * still succeeds. One state field gates the work: recording handlers append only while Recording,
 * and validation walks the list by index, posting one MessageKit request per action with
 * actionValidationResponse as the reply. The caller drives validation with StartValidation and
 * then NextValidationStep whenever IsWaitingForActionValidation is false. Awake destroys the
 * GameObject as soon as it loads.
 */
using System;
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.HintSystem
{
    public class RecordActionsManager : MonoBehaviour
    {
        /// <summary>
        /// JumpCount and TriggerCount gathered into this list are what Level.MinimumJumps and
        /// MinimumTriggers report.
        /// </summary>
        [SerializeField] public ActionList m_actionList;
        /// <summary>
        /// Starts as Idle, the enum's first value.
        /// </summary>
        private ManagerState m_state;
        
        public bool IsRecording => m_state == ManagerState.Recording;
        public bool IsValidating => m_state == ManagerState.Validating;
        
        //INTERNAL
        private void Awake()
        {
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
        }
        
        private void initRecordingSession()
        {
            m_actionList = null;
            m_state = ManagerState.Idle;
        }
        
        private void countJump(WELVEREX_NodeObject nodeObject)
        {
            if (!IsRecording) return;
            // Jumps are only counted, not stored as actions.
            m_actionList.JumpCount++;
        }

        private void goToNode(WELVEREX_NodeObject nodeObject)
        {
            if (!IsRecording) return;
            m_actionList.AddAction(ActionType.GoToNode , nodeObject.Id);
        }

        private void triggerNodeWithAttribute(WELVEREX_NodeObject nodeObject)
        {
            if (!IsRecording) return;
            m_actionList.AddAction(ActionType.TriggerNodeWithAttribute , nodeObject.Id);
            // Trigger actions are both stored and counted.
            m_actionList.TriggerCount++;
        }

        private void applyAttributeToNode(WELVEREX_NodeObject nodeObject)
        {
            if (!IsRecording) return;
            m_actionList.AddAction(ActionType.ApplyAttributeToNode , nodeObject.Id);
        }

        private void getAttributeFromNode(WELVEREX_NodeObject nodeObject)
        {
            if (!IsRecording) return;
            m_actionList.AddAction(ActionType.GetAttributeFromNode , nodeObject.Id);
        }

        private void validateRecordingSession()
        {
            if(!IsRecording)return;
            
            // Adds one jump on top of those counted before marking the list valid and returning to
            // Idle.
            m_actionList.JumpCount++;
            m_actionList.IsValid = true;
            m_state = ManagerState.Idle;
            
            updateInspectorAndSaveChanges();
        }
        
        public void StartRecording()
        {
            // Without a list there is nothing to clear or append to, so the call logs a warning
            // and leaves the state unchanged.
            if(m_actionList == null)
            {
                Debug.LogWarning("Action list is missing!");
                return;
            }
            
            m_actionList.Clear();
            m_state = ManagerState.Recording;
        }
        
        public void StopRecording()
        {
            m_state = ManagerState.Idle;
        }

        //INTERNAL


        //INTERFACE
        public System.Action onDataChanged;
        private bool m_waitingForActionValidation;
        
        public bool IsWaitingForActionValidation => m_waitingForActionValidation;
        

        public void StartValidation()
        {
            m_actionList.IsValid = false;
            m_state = ManagerState.Validating;
            // Starts at -1 so the first NextValidationStep lands on index 0.
            m_validationStepIndex = -1;
        }

        public void NextValidationStep()
        {
            m_validationStepIndex++;
            // With three actions, calls one to three validate indices 0, 1 and 2, and the fourth
            // finds index 3 equal to the count and stops; stopping this way leaves IsValid false.
            if(m_validationStepIndex ==m_actionList.List.Count)
            {
                StopValidation();
                return;
            }
            
            validateAction(m_actionList.List[m_validationStepIndex]);
        }

        public void StopValidation()
        {
            m_waitingForActionValidation = false;
            m_state = ManagerState.Idle;
            updateInspectorAndSaveChanges();
        }
        
        private void validateValidationSession()
        {
            if(m_state != ManagerState.Validating) return;
            
            m_actionList.IsValid = true;
            StopValidation();
        }
        
        private void validateAction(ActionList.Action action)
        {
            // Set before posting, so a reply delivered during the post itself clears it instead of
            // being overwritten afterwards.
            m_waitingForActionValidation = true;
            Debug.LogFormat("Validating {0}@{1}..." , action.Type , action.NodeId);
            
            switch(action.Type)
            {
                case ActionType.GoToNode:
                    MessageKit<int , Action<bool>>.post(MessageType.GoToNodeValidation , action.NodeId , actionValidationResponse);
                    break;

                case ActionType.ApplyAttributeToNode:
                    MessageKit<int , Action<bool>>.post(MessageType.ApplyAttributeToNodeValidation , action.NodeId , actionValidationResponse);
                    break;

                case ActionType.GetAttributeFromNode:
                    MessageKit<int , Action<bool>>.post(MessageType.GetAttributeFromNodeValidation , action.NodeId , actionValidationResponse);
                    break;

                case ActionType.TriggerNodeWithAttribute:
                    MessageKit<int , Action<bool>>.post(MessageType.TriggerNodeWithAttributeValidation , action.NodeId , actionValidationResponse);
                    break;
            }
        }

        private void actionValidationResponse(bool value)
        {
            // A failed step ends the whole validation; a passed one marks that action valid and
            // stays in Validating until the next NextValidationStep.
            if(!value)
            {
                Debug.Log("<color=red>Validation failed.</color>");
                
                StopValidation();
            }else
            {
                // The index still points at the action just sent, since it only advances in
                // NextValidationStep.
                m_actionList.List[m_validationStepIndex].IsValid = true;
                
                updateInspectorAndSaveChanges();
            }
            
            m_waitingForActionValidation = false;
        }

        private void updateInspectorAndSaveChanges()
        {
        }

        private int m_validationStepIndex;

        /// <summary>
        /// The three states are exclusive; IsRecording and IsValidating both read from the one
        /// field.
        /// </summary>
        private enum ManagerState
        {
            Idle,
            Recording,
            Validating
        }
        //INTERFACE
    }
}
