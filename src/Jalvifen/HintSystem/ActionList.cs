/*
 * Asset holding an ordered list of hint actions, each a type plus a node id, along with counters
 * and a validity flag. Entries are appended by AddAction, read back by index, and compared against
 * player moves through Action.Is.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jalvifen.HintSystem
{
    [Serializable]
    [CreateAssetMenu(menuName = "Jalvifen/Action List")]
    public class ActionList : ScriptableObject
    {
        [Serializable]
        public class Action
        {
            [SerializeField]
            public ActionType Type;
            [SerializeField]
            public int NodeId;

            /// <summary>
            /// Set true only by the two-argument constructor; the parameterless one leaves it
            /// false.
            /// </summary>
            [HideInInspector]
            [SerializeField]
            public bool IsValid;

            public Action()
            {
                Type = ActionType.GoToNode;
                NodeId = 0;
                IsValid = false;
            }
            
            public Action(ActionType type, int nodeId)
            {
                Type = type;
                NodeId = nodeId;
                IsValid = true;
            }

            /// <summary>
            /// Returns true only when both the type and the node id match.
            /// </summary>
            public bool Is(ActionType type,  int nodeId)
            {
                if (Type == type && NodeId == nodeId)
                {
                    return true;
                }
                return false;
            }
        }
        
        [SerializeField]
        private string m_Solution;

        [SerializeField]
        public int JumpCount;

        [SerializeField]
        public int TriggerCount;

        [SerializeField]
        public List<Action> List = new List<Action>();
        
        /// <summary>
        /// Returns 0 instead of throwing when List is null.
        /// </summary>
        public int ActionCount
        {
            get
            {
                if (List != null)
                {
                    return List.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        [SerializeField]
        public bool IsValid = false;
        
        /// <summary>
        /// Resets the counters and the flag and empties List, but leaves m_Solution as it is. List
        /// must not be null here.
        /// </summary>
        public void Clear()
        {
            JumpCount = 0;
            TriggerCount = 0;
            IsValid = false;
            List.Clear();
        }
        public void AddAction(ActionType type, int nodeId)
        {
            List.Add(new Action(type, nodeId));
        }

        /// <summary>
        /// Returns null for a null list or for an index at or past the end, and the hint manager
        /// reads that null as the end of the sequence. Negative indexes are not checked and throw
        /// from the list indexer.
        /// </summary>
        public Action GetActionAtIndex(int index)
        {
            if (List == null)
            {
                return null;
            }
            if (index >= List.Count)
            {
                return null;
            }
            return List[index];
        }
    }
}
