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
            WELVEREX_NodeObject[] allElements = FindObjectsOfType<WELVEREX_NodeObject>();
            foreach (var allElement in allElements)
            {
                s_NodeDictionary.Add(allElement.Id, allElement);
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
