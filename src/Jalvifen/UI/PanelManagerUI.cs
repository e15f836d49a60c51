/*
 * Keeps a global stack of exit actions so that Escape runs the most recently added action first.
 * Callers push an action with an id and may remove it by id. Each Escape press pops the top entry
 * and invokes its action if it has one. The stack is static, so it outlives scenes until Clear is
 * called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Jalvifen.UI
{
    public class PanelManagerUI : MonoBehaviour
    {
        private struct ExitAction
        {
            public string id { get; private set; }
            public Action action { get; private set; }

            public ExitAction(string id, Action action)
            {
                this.id = id;
                this.action = action;
            }
        }


        private static Stack<ExitAction> s_CurrentAction = new Stack<ExitAction>();


        public static void Clear()
        {
            s_CurrentAction.Clear();
        }

        public static void AddExitAction(Action action, string id)
        {
            s_CurrentAction.Push(new ExitAction(id, action));
        }

        public static void RemoveLastAction(string id)
        {
            if (s_CurrentAction.Count == 0) return;
            // Removes only the top entry, and only if its id matches; an entry with the same id
            // lower down stays.
            if (s_CurrentAction.Peek().id == id)
                s_CurrentAction.Pop();
        }

        public static bool hasExitActionInQueue
        {
            get { return s_CurrentAction.Count > 0; }
        }


        private void Update ()
        {
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                if (s_CurrentAction.Count == 0) return;
                ExitAction exitAction = s_CurrentAction.Pop();
                if(exitAction.action != null)
                    exitAction.action.Invoke();

            }
        }



    }
}
