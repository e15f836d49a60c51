/*
 * Each frame, writes the orientation reported by DeviceOrientationManager and Unity's own
 * Input.deviceOrientation on two lines of one Text, so the two can be compared.
 */
using UnityEngine;
using UnityEngine.UI;

using beyond.Inputs;

namespace Jalvifen.Debugging
{
    public class DeviceOrientationDisplay : MonoBehaviour
    {
        [SerializeField]
        private Text m_Text;

        private void Update()
        {
            m_Text.text = $"Jalvifen:{DeviceOrientationManager.deviceOrientation}\nUnity:{Input.deviceOrientation}";
        }
    }
}
