using System;
using System.Collections.Generic;

namespace Jalvifen.Mechanics
{
    public static class RuntimeBakeManager
    {
        private static Dictionary<int, Action> s_BakePathDictionary =  new Dictionary<int, Action>();
        private static int s_DirtyTransportations;

        /// <summary>
        /// Clears current potential path to rebake.
        /// </summary>
        public static void Clear()
        {
            s_BakePathDictionary.Clear();
            s_DirtyTransportations = 0;
        }

        /// <summary>
        /// adds bake path action to the potential rebake path priority list.
        /// </summary>
        /// <param name="id">identifier of rebake actions</param>
        /// <param name="bakeAction">the action of rebaking. ex. bake, unbake</param>
        public static void AddToPotentialRebakePath(int id, Action bakeAction)
        {
            s_DirtyTransportations++;
            if (s_BakePathDictionary.ContainsKey(id))
            {
                return;
            }
            
            s_BakePathDictionary.Add(id, bakeAction);
        }

        /// <summary>
        /// call rebake
        /// </summary>
        /// <param name="id">id for completed actions. ** note ** if none of the id is called, the mechanism is supposed to be locked.</param>
        public static void RebakePotentialPath(int id)
        {
            if (!s_BakePathDictionary.ContainsKey(id))
            {
                return;
            }
            s_DirtyTransportations--;
            if (s_DirtyTransportations == 0)
            {
                foreach (KeyValuePair<int,Action> action in s_BakePathDictionary)
                {
                    action.Value.Invoke();
                }
                s_BakePathDictionary.Clear();
            }
        }

    }
}
