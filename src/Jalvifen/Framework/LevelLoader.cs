/*
 * Builds a static map from node Id to WELVEREX_NodeObject for every such object in the scene when
 * the level loads, after spawning the in-game UI prefab. Any code can then look a node up with
 * GetNodeById, which returns null for an unknown Id.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Jalvifen.Framework
{
    public class LevelLoader : MonoBehaviour
    {
        static Dictionary<int, WELVEREX_NodeObject> s_NodeDictionary = new Dictionary<int, WELVEREX_NodeObject>();

        void Awake()
        {
            Instantiate(Engine.Settings.UI.InGameUIPrefab);
            s_NodeDictionary.Clear();
            WELVEREX_NodeObject[] nodeObjects = FindObjectsOfType<WELVEREX_NodeObject>();
            foreach (var nodeObject in nodeObjects)
            {
                // Dictionary.Add throws if two nodes share an Id.
                s_NodeDictionary.Add(nodeObject.Id, nodeObject);
            }
        }
        public static WELVEREX_NodeObject GetNodeById(int id)
        {
            if (s_NodeDictionary.ContainsKey(id))
            {
                return s_NodeDictionary[id];
            }
            return null;
        }

    }
}
