/*
 * Holds an inspector-assigned InputManager reference and an autoTap flag that is off by default;
 * the class defines no methods.
 */
using UnityEngine;
using beyond.Inputs;

namespace Jalvifen.Debugging
{
    public class AutoTapTool : MonoBehaviour
    {
        [SerializeField]
        private InputManager inputManager;
        [SerializeField]
        private bool autoTap = false;
    }
}
