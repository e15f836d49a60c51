/*
 * Input tunables held in AppSettings: the layers that a touch tests for nodes (dynamic cubes).
 */
using UnityEngine;

namespace Jalvifen.Settings
{
    [System.Serializable]
    public class InputSettings
    {
        public LayerMask nodeLayerMask;
    }
}
